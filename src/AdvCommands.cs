/*
 * Turns the condition keys of Advantage into readable display text by splitting each key name
 * where a lowercase letter meets an uppercase one; the section argument is not used.
 */
using System.Text.RegularExpressions;

namespace Rags
{
	public static class Advantage
	{
		public enum TranslationSection
		{
			Condition
		}

		public enum TranslationKey
		{
			AdditionalDataCheck,
			CharacterCustomPropertyCheck,
			CharacterGender,
			CharacterInRoom,
			CharacterInRoomGroup,
			ConditionNull,
			ConditionSerializeError,
			ItemCustomPropertyCheck,
			ItemHeldByCharacter,
			ItemHeldByPlayer,
			ItemInGroup,
			ItemInObject,
			ItemInRoom,
			ItemInRoomGroup,
			ItemNotHeldByPlayer,
			ItemNotInObject,
			ItemStateCheck,
			LoopCharacters,
			LoopExits,
			LoopItems,
			LoopRooms,
			LoopWhile,
			MultiMediaInGroup,
			PlayerCustomPropertyCheck,
			PlayerGender,
			PlayerInRoom,
			PlayerInRoomGroup,
			PlayerInSameRoomAs,
			PlayerMoving,
			RoomCustomPropertyCheck,
			TimerCustomPropertycheck,
			VariableComparison,
			VariableCustomPropertyCheck,
			VariableToVariableComparison
		}
	}

	/// <summary>
	/// The display texts of the condition names and messages: each key's words, spaced.
	/// </summary>
	public static class AdvCommands
	{
		public static string GetTranslationForText(Advantage.TranslationSection section, Advantage.TranslationKey key)
		{
			// The zero-width lookarounds match the gap between a lowercase and an uppercase
			// letter, so ItemHeldByPlayer becomes Item Held By Player, while
			// TimerCustomPropertycheck gives Timer Custom Propertycheck because no capital follows
			// its y.
			return Regex.Replace(key.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
		}
	}
}
