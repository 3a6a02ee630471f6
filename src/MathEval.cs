/*
 * Evaluates an arithmetic expression string as JScript through one shared static engine, returning
 * the result as an object or converting it to a double.
 */
using System;
using Microsoft.JScript;
using Microsoft.JScript.Vsa;
namespace Rags
{
	/// <summary>
	/// Class for parsing out math and evaluating a math statement
	/// </summary>
	public sealed class MathEval
	{

		public MathEval()
		{

		}
		
		private static VsaEngine jsengine = VsaEngine.CreateEngine();

		public static void Initialize()
		{
			if(jsengine == null)
			{
				jsengine = VsaEngine.CreateEngine();

			}
		}

		public static void Close()
		{
			if(jsengine != null)
				jsengine.Close();
			jsengine = null;
		}

		public static void EvaluateString(ref object result, string sStringToEvaluate)
		{
			// Blank or whitespace-only input yields -1 without touching the engine.
			if(sStringToEvaluate.Trim() == string.Empty)
			{
				result = -1;
				return;
			}
			try
			{
				// The engine is recreated lazily, so calls made after Close still work.
				if(jsengine == null)
				{
					jsengine =  VsaEngine.CreateEngine();
				}

				result = Eval.JScriptEvaluate(parseString(sStringToEvaluate), null, jsengine);

				if(result == null)
				{
					result = "Error";
				}


			}
			catch(Exception exp)
			{
				// On failure the caller gets the exception's stack trace text instead of a value,
				// and the shared engine is reset.
				result = exp.StackTrace;

				if(jsengine != null)
					jsengine.Reset();

			}
		}


		/// <summary>
		/// Strips every exclamation mark before evaluation, so "5!+2" becomes "5+2".
		/// </summary>
		private static string parseString(string e)
		{
			string tempstring = string.Empty;

			//remove exclamation points from any commands, operators unnecessary to calculations


			tempstring = e.Replace("!", string.Empty);


			return tempstring;
		}

		internal static double EvaluateStringToDouble(string e)
		{

			object result = null;

			EvaluateString(ref result, e);


			return System.Convert.ToDouble(result);


		}



	}





}
