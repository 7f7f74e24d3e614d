/*
 * Looks up user-facing text by string key in a static table that holds an English and a Spanish
 * form for each entry, picks the form for the current language, and fills numbered placeholders
 * written as <{0}>, <{1}> and so on. The fixed-count GetText overloads pack their arguments into
 * an array and forward to the array version, which does all of the work. Every lookup reads the
 * shared language field and builds its result in a shared static string. Unknown keys, empty
 * entries and placeholder-count mismatches are logged as warnings instead of being thrown, so
 * callers can get an empty string or partly filled text back.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class contains a list of all strings in the game.  All strings presented to the user are retrieved through this class.
/// </summary>
public static class Localization
{
	/// <summary>
	/// Read on every GetText call: English and Spanish each select their own column, and any other
	/// SystemLanguage value falls back to the English text. Changing it affects only lookups made
	/// after the change.
	/// </summary>
	public static SystemLanguage language = SystemLanguage.English;
	
	/// <summary>
	/// This dictionary stores all of the language strings with their appropriate Enum value as a key.
	/// </summary>
	private static Dictionary<string, RollLanguage> languageEntries = new Dictionary<string,RollLanguage>()
	{
		{"challengeWorldRewardRequirement", 	new RollLanguage{english = "Win all of the <{0}> challenges to see this reward!", spanish = "Gana todos los desafíos <{0}> para ver este premio!"}},
		{"storySelectRequirement",				new RollLanguage{english = "Get two stars or more on <{0}> Level <{1}> to unlock <{2}> Level <{3}>!", spanish = "Obtener dos o más estrellas en el Nivel <{0}> <{1}> para desbloquear <{2}> <{3}>!"}},
		{"currentStoryBlock",					new RollLanguage{english = "You must get two stars or more on this level before you can play the next one!", spanish = "Usted debe recibir dos o más estrellas en este nivel antes de poder jugar la próxima!"}},
		{"challengeSelectRequirement", 			new RollLanguage{english = "Win <{0}> Challenge <{1}> to unlock <{2}> Challenge <{3}>!", spanish = "Gana Desafío <{0}> <{1}> para desbloquear Desafío <{2}> <{3}>!"}},
		{"currentChallengeBlock", 				new RollLanguage{english = "You must win this challenge before you can play the next one!", spanish = "Usted debe ganar este desafío antes de que pueda jugar el próximo!"}},
		{"fullVersionHint", 					new RollLanguage{english = "To play the arctic or canyon worlds, please purchase the rest of roll!  Go to the store?", spanish = "Para seguir jugando, por favor, compre el resto de roll! Ir a la tienda?"}},
		{"unlockStoreHint", 					new RollLanguage{english = "  You can also use a Golden Key to unlock it.  Go to the store?", spanish = "  También puede utilizar una Clave oro para saltar a él. Ir a la tienda?"}},
		{"offerUnlock",							new RollLanguage{english = "  You can also use a Golden Key to unlock it!  You have <{0}> left.", spanish = "  También puede utilizar una Clave de oro para saltar a él! Usted tiene <{0}> a la izquierda."}},
		{"offerSkeletonUnlock",					new RollLanguage{english = "  You can also use your Skeleton Key to unlock it!", spanish = "  Usted también puede usar su llave maestra para desbloquear!"}},
		{"storyWorldRewardRequirement", 		new RollLanguage{english = "Get two stars or more on all of the <{0}> story levels to see this reward!", spanish = "Obtener dos o más estrellas en todos los niveles del <{0}> para ver este premio!"}},
		{"gameRewardRequirement", 				new RollLanguage{english = "Get two stars or more on all of the story levels and win all the challenge boards to see this reward!", spanish = "Obtener dos o más estrellas en todos los niveles de la historia y ganar todos los tableros reto de ver esta recompensa!"}},
		{"resetWarning", 						new RollLanguage{english = "Are you sure you want to reset the game?  This will re-lock all levels and erase all achievements, scores, and game progress!", spanish = "¿Está seguro de que desea restablecer el juego? Esto volverá a bloquear todos los niveles y borrar todos los logros, resultados y avances juego!"}},
		{"easterEggInstruction", 				new RollLanguage{english = "Touch screen to return to menu", spanish = "Pantalla táctil a volver al menú"}},
		{"easterEggInstructionGamePad", 		new RollLanguage{english = "Press a button to return to the main menu", spanish = ""}},
		{"starInfoPreface", 					new RollLanguage{english = " Level <{0}> Point Goals:", spanish = ""}},
		{"starInfo", 							new RollLanguage{english = " points for <{0}> star", spanish = " puntos por <{0}> estrella"}},
		{"starInfoPlural", 						new RollLanguage{english = " points for <{0}> stars", spanish = " puntos de <{0}> estrellas"}},
		{"storyPregameInstruction", 			new RollLanguage{english = "Touch screen to play!", spanish = "¡Pantalla táctil a jugar!"}},
		{"storyPregameInstructionGamePad", 		new RollLanguage{english = "Press a button to play!", spanish = "¡Pantalla táctil a jugar!"}},
		{"unknownLevelLoadError",				new RollLanguage{english = "For some reason, you can't play this level right now.  We're not sure why... but we're trying to fix this.", spanish = "Por alguna razón, no se puede jugar a este nivel en estos momentos. No estamos seguros de por qué ... pero estamos tratando de solucionar este problema."}},
		{"showProductError",					new RollLanguage{english = "Sorry, but there was a problem loading this product.  Please try again later.", spanish = "Lo siento, pero hubo un problema al cargar este producto. Por favor, inténtelo de nuevo más tarde."}},
		{"restoreError", 						new RollLanguage{english = "Sorry, but there was a problem restoring your purchases.  Please try again later.", spanish = "Lo sentimos, no fue un problema, pero la restauración de sus compras. Por favor, inténtelo de nuevo más tarde."}},
		{"itemAlreadyOwned",					new RollLanguage{english = "You already purchased this item!", spanish = "Usted ya ha comprado el objeto!"}},
		{"tooManyUnlocks",						new RollLanguage{english = "That would give you more unlocks than than the number of remaining locked levels!", spanish = "Eso le daría más que desbloquea que el número de niveles que quedan bloqueadas!"}},
		{"unlockNotNeeded",						new RollLanguage{english = "You already have the Skeleton Key which can unlock all levels!", spanish = "Ya tiene la llave del mal que puede desbloquear todos los niveles!"}},
		{"skeletonNotNeeded",					new RollLanguage{english = "You already have enough Golden Keys to unlock all remaining locked levels!", spanish = "Ya tiene bastantes llaves de oro para desbloquear todos los niveles restantes cerradas!"}},
		{"purchaseError",						new RollLanguage{english = "Sorry, but there was an error with your purchase.  Please try again later.", spanish = "Lo sentimos, pero no la solicitud de compra. Por favor, inténtelo de nuevo más tarde."}},
		{"purchaseThanks",						new RollLanguage{english = "Thank you for your purchase!", spanish = "Gracias por su compra!"}},
		{"unlockError",							new RollLanguage{english = "Sorry, but there was a problem unlocking this level.  Please try again later.", spanish = "Lo sentimos, no, pero era un problema desbloquear este nivel. Por favor, inténtelo de nuevo más tarde."}},
		{"nextLevelError",						new RollLanguage{english = "There was an error loading the next level.  Sorry!", spanish = "Se ha producido un error al cargar el siguiente nivel. ¡Lo siento!"}},
		{"unavailableStatus",					new RollLanguage{english = "Unavailable", spanish = "Indisponible"}},
		{"inventoryCountPrefix",				new RollLanguage{english = "You have ", spanish = "Tiene "}},
		
		{"roll_complete_title", 				new RollLanguage{english = "Roll Complete", spanish = "Rollo Completo"}},
		{"roll_complete_description", 			new RollLanguage{english = "", spanish = ""}},
		{"roll_unlock_singular", 				new RollLanguage{english = "Golden Key", spanish = "Llave de Oro"}},
		{"roll_unlock_plural", 					new RollLanguage{english = "Golden Keys", spanish = "Llaves de Oro"}},		
		{"roll_unlock_x5_title", 				new RollLanguage{english = "Golden Key 5 Pack", spanish = "Llave de Oro Paquete de 5"}},
		{"roll_unlock_x5_description", 			new RollLanguage{english = "Stuck on a level that's too tough? Use a Golden Key to unlock a Story or Challenge level that's blocking your progress.\n\nYou can buy the Skeleton Key instead to save money!", spanish = "Pegado a un nivel que es demasiado difícil? Utilice una llave de oro para desbloquear!\n\nPuede usar las teclas de oro para desbloquear la siguiente historia o nivel de desafío que está bloqueando su progreso sin necesidad de cumplir con los requisitos del juego en.\n\nEsta múltiple le permite ahorrar dinero a través de la compra de ellos por separado!\n\nTambién puede comprar una clave del esqueleto en lugar de ahorrar aún más dinero!"}},
		{"roll_unlock_x10_title", 				new RollLanguage{english = "Golden Key 10 Pack", spanish = "Llave de Oro Paquete de 10"}},
		{"roll_unlock_x10_description", 		new RollLanguage{english = "Stuck on a level that's too tough? Use a Golden Key to unlock a Story or Challenge level that's blocking your progress.\n\nYou can buy the Skeleton Key instead to save money!", spanish = "Pegado a un nivel que es demasiado difícil? Utilice una llave de oro para desbloquear!\n\nPuede usar las teclas de oro para desbloquear la siguiente historia o nivel de desafío que está bloqueando su progreso sin necesidad de cumplir con los requisitos del juego en.\n\nEsta múltiple le permite ahorrar dinero a través de la compra de ellos por separado!\n\nTambién puede comprar una clave del esqueleto en lugar de ahorrar aún más dinero!"}},
		{"roll_unlock_infinite_title", 				new RollLanguage{english = "Skeleton Key", spanish = "Llave Maestra"}},
		{"roll_unlock_infinite_description", 		new RollLanguage{english = "Stuck on a level that's too tough? Use the Skeleton Key to unlock as many levels as you need!\n\nYou can use the Skeleton Key to unlock Story and Challenge levels that are blocking your progress and it never runs out!", spanish = "Pegado a un nivel que es demasiado difícil? Utilice la llave del mal para desbloquear tantos niveles como sea necesario!\n\nPuede utilizar la llave del mal para desbloquear cualquier historia o el nivel de desafío que está bloqueando su progreso sin necesidad de cumplir con los requisitos del juego in-, y nunca se agote!"}},
	};
	
	/// <summary>
	/// Holds the text while a single lookup is being built; the array GetText overwrites it at the
	/// start of every call, so nothing from an earlier lookup carries into the next.
	/// </summary>
	private static string returnString = string.Empty;
	
	/// <summary>
	/// Function that returns the languageEntries for the corresponding string
	/// <param name="key">corresponding string</param>
	/// </summary>
	public static string GetText(string key)
	{
		// With an empty array, an entry that contains a <{ placeholder still triggers the count
		// warning and is returned with its placeholders left in place.
		return GetText(key, new string[0]);
	}
	
	public static string GetText(string key, string replace_A)
	{
		// The whole token, angle brackets included, is replaced; for example
		// GetText("offerUnlock", "3") gives "  You can also use a Golden Key to unlock it!  You
		// have 3 left."
		return GetText(key, new string[]{replace_A});
	}
	
	public static string GetText(string key, string replace_A, string replace_B)
	{
		// Values map to <{0}> and <{1}> in argument order, not in the order the tokens appear in
		// the text.
		return GetText(key, new string[]{replace_A, replace_B});
	}
	
	public static string GetText(string key, string replace_A, string replace_B, string replace_C)
	{
		// Three values fill <{0}> through <{2}>; an entry with a different token count still gets
		// substituted, but a warning is logged.
		return GetText(key, new string[]{replace_A, replace_B, replace_C});
	}
	
	public static string GetText(string key, string replace_A, string replace_B, string replace_C, string replace_D)
	{
		// Four values match the storySelectRequirement and challengeSelectRequirement entries; for
		// example "Arctic", "2", "Canyon", "1" gives "Get two stars or more on Arctic Level 2 to
		// unlock Canyon Level 1!" in English.
		return GetText(key, new string[]{replace_A, replace_B, replace_C, replace_D});
	}
	
	public static string GetText(string key, 
								 string replace_A, 
								 string replace_B, 
								 string replace_C, 
								 string replace_D,
								 string replace_E)
	{
		// No entry in the table has more than four placeholders, so any key used here logs the
		// count warning, and the extra values have no token to replace.
		return GetText(key, new string[]{replace_A, replace_B, replace_C, replace_D, replace_E});
	}
	
	public static string GetText(string key, 
								 string replace_A, 
								 string replace_B, 
								 string replace_C, 
								 string replace_D,
								 string replace_E, 
								 string replace_F)
	{
		// Six values fill <{0}> through <{5}>; as with the five-value form, the table has no entry
		// with that many tokens.
		return GetText(key, new string[]{replace_A, replace_B, replace_C, replace_D, replace_E, replace_F});
	}
	
	/// <summary>
	/// Every overload ends here: select the text for the key and language, check it, then
	/// substitute the values by index.
	/// </summary>
	public static string GetText(string key, string[] replacementValues)
	{
		// The null check has to come first, because Dictionary.ContainsKey throws on a null key; a
		// null or unknown key falls through to an empty result.
		if(key != null && languageEntries.ContainsKey(key))
		{
			// Only the English and Spanish columns exist, so the language is mapped to one of
			// those two fields.
			switch(language)
			{
			case SystemLanguage.English:
				returnString = languageEntries[key].english;
				break;			
			case SystemLanguage.Spanish:
				returnString = languageEntries[key].spanish;
				break;
			// Any language other than English or Spanish gets the English text rather than an
			// empty string.
			default:
				returnString = languageEntries[key].english;
				break;
			}
		}
		else
		{
			// An unknown key yields an empty string, which the length check below reports as a
			// missing entry.
			returnString = string.Empty;
		}
		
		// The warning fires for unknown keys and also for entries whose selected column is empty,
		// such as "easterEggInstructionGamePad" in Spanish or "roll_complete_description" in
		// either language.
		if(returnString.Length <= 0)
		{
			// A null key is concatenated as an empty string, so the message shows '' for it.
			Debug.LogWarning("Missing language " + language.ToString() + " for language entry '" + key + "' ");
		}

		// Counts every "<{" opening in the text, not distinct indices, so a placeholder used twice
		// counts twice; "storySelectRequirement" counts 4. In .NET regex, a brace that does not
		// form a quantifier is matched literally.
		int replaceCount = new Regex("<{").Matches(returnString).Count;
		
		// Invalid amount of replacement values!
		if(replaceCount != replacementValues.Length)
		{
			// Only warns, and substitution still runs. With too few values the higher-numbered
			// tokens stay in the text, and with too many the extra values find nothing to replace.
			Debug.LogWarning("The number of replacement values (" + replaceCount + ") in the " + language.ToString() + " language entry for '" + key +"' do not match the provided number of values (" + replacementValues.Length + ")");
		}
		
		// Index i replaces only the exact token "<{i}>", so a token whose number has no matching
		// value is left as written.
		for(int i = 0; i < replacementValues.Length; i++)
		{			
			// Tokens are replaced in index order over the text as it changes, so a value that
			// itself contains a later token such as "<{1}>" is replaced again on a later pass. A
			// null value removes the token, following string.Replace.
			returnString = returnString.Replace("<{" + i + "}>", replacementValues[i]);
		}
		
		// Strings are immutable, so the caller's result is not changed when a later call reassigns
		// the shared field.
		return returnString;
	}
}
