/*
 * Edits how an input prompt looks. The constructor fills both image lists with the game's picture
 * names and copies the data's settings into working fields and controls. The color and font
 * handlers change those fields through shared dialogs and refresh the buttons via ShowChoices. The
 * OK handler copies everything into data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Rags
{
	/// <summary>
	/// Edits the look of a text-input prompt. The fields of the given EnhancedInputData are shown
	/// on open and written back into it only on OK; the image lists offer the game's pictures.
	/// </summary>
	public sealed partial class AdvancedOverlayFrm : Form
	{
		private EnhancedInputData data;
		private Color backgroundColor;
		private Color textColor;
		private Font textFont;

		public AdvancedOverlayFrm(ref EnhancedInputData inputData, ref Game parent)
		{
			InitializeComponent();
			data = inputData;
			foreach (GamePicture gp in parent.PictureList)
			{
				cbImage.Items.Add(gp.TheName);
				cbNewImage.Items.Add(gp.TheName);
			}
			chkUseEnhancedGraphics.Checked = data.bUseEnhancedGraphics;
			backgroundColor = data.BackgroundColor;
			// Opacity is edited apart from the color: the box holds the alpha from 0 to 255, and
			// backgroundColor's own alpha is ignored from here on.
			nudOpacity.Value = data.BackgroundColor.A;
			textColor = data.TextColor;
			textFont = data.TextFont;
			cbImage.Text = data.Imagename;
			cbNewImage.Text = data.NewImage;
			ShowChoices();
		}

		private void ShowChoices()
		{
			// Alpha is forced to 255, so the swatch shows the plain color whatever the opacity.
			btnBackgroundColor.BackColor = Color.FromArgb(255, backgroundColor);
			btnTextColor.BackColor = textColor;
			btnFont.Text = textFont.Name + ", " + textFont.SizeInPoints.ToString() + "pt, " + textFont.Style.ToString();
		}

		private void btnBackgroundColor_Click(object sender, EventArgs e)
		{
			colorDialog1.Color = Color.FromArgb(255, backgroundColor);
			if (colorDialog1.ShowDialog() == DialogResult.OK)
			{
				backgroundColor = colorDialog1.Color;
				ShowChoices();
			}
		}

		private void btnTextColor_Click(object sender, EventArgs e)
		{
			colorDialog1.Color = textColor;
			if (colorDialog1.ShowDialog() == DialogResult.OK)
			{
				textColor = colorDialog1.Color;
				ShowChoices();
			}
		}

		private void btnFont_Click(object sender, EventArgs e)
		{
			fontDialog1.Font = textFont;
			if (fontDialog1.ShowDialog() == DialogResult.OK)
			{
				textFont = fontDialog1.Font;
				ShowChoices();
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			data.bUseEnhancedGraphics = chkUseEnhancedGraphics.Checked;
			// Recombines the two parts: opacity 128 with a chosen red gives ARGB (128, 255, 0, 0).
			data.BackgroundColor = Color.FromArgb((int)nudOpacity.Value, backgroundColor);
			data.TextColor = textColor;
			data.TextFont = textFont;
			data.Imagename = cbImage.Text;
			data.NewImage = cbNewImage.Text;
			// Setting DialogResult closes the modal form; Cancel never runs this handler, so data
			// is left unchanged.
			DialogResult = DialogResult.OK;
		}
	}
}
