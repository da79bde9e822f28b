/*
 * Turns the raw text output of a compilation into CompilationError objects, one per line shaped
 * like name(row,col): message. When the current culture is fr-FR, each message is checked in order
 * against a fixed list of known compiler phrasings. The first one that fits supplies a French
 * message and hint built from the captured names. Messages that fit none, and all messages in
 * other cultures, pass through unchanged with an empty hint.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Linq.Expressions;
using TALLALIA.Design;

namespace TALLALIA
{
	public class CompilationErrorFactory
	{
		#region Private methods

		/// <summary>
		/// Reports success only when the pattern has at least one capture group, and each pattern
		/// used here has one.
		/// </summary>
		private bool Match(string input, string pattern, out Match match)
		{
			match = Regex.Match(input, pattern, RegexOptions.Compiled | RegexOptions.CultureInvariant);
			return match.Success && match.Groups.Count > 1;
		}
		#endregion

		#region Public methods

		public List<CompilationError> Analyse(RawCompilationResult rawResult)
		{
			List<CompilationError> errors = new List<CompilationError>();
			// Multiline makes ^ and $ work per line, so output holding many errors yields one
			// match each. Example: "Foo.psc(12,5): variable x is undefined" gives name Foo.psc,
			// row 12, column 5 and message "variable x is undefined".
			MatchCollection matches = Regex.Matches(rawResult.Output, "^(.*)\\((\\d*),(\\d*)\\)\\s*:\\s*(.*)\\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant);

			foreach (Match match in matches)
			{
				string scriptName = match.Groups[1].Captures[0].Value;
				int row = int.Parse(match.Groups[2].Captures[0].Value);
				int col = int.Parse(match.Groups[3].Captures[0].Value);
				// Group 4 can end with a carriage return or spaces, because in Multiline mode $
				// stops only before the newline. TrimEnd removes them so the exact-text
				// comparisons below can match.
				string rawMessage =  match.Groups[4].Captures[0].Value.TrimEnd();
				string message = string.Empty;
				string hint = string.Empty;

				if (Singleton<LanguageManager>.Instance.CurrentCulture.Name == "fr-FR")
				{
					// Once a pattern has matched, handled stops the later checks, so only the
					// first fitting rule sets the message and hint.
					bool handled = false;
					Match subMatch;

					// Captures are greedy, so a name is everything between the fixed words, e.g.
					// "variable my var is undefined" gives "my var".
					if (Match(rawMessage, @"variable (.*) is undefined", out subMatch) == true)
					{
						string variableName = subMatch.Groups[1].Captures[0].Value;
						message = string.Format("La variable \"{0}\" est utilisée mais jamais déclarée.", variableName);
						hint = "Déclarer la variable avant de l'utiliser.";
						handled = true;
					}
					if (handled == false && Match(rawMessage, @"function (.*) cannot be defined in state (.*) without also being defined in the empty state", out subMatch) == true)
					{
						string functionName = subMatch.Groups[1].Captures[0].Value;
						string stateName = subMatch.Groups[2].Captures[0].Value;
						message = string.Format("La fonction \"{0}\" ne peut être définie dans l'état \"{1}\" si celle-ci n'est pas définie dans l'état global.", functionName, stateName);
						hint = "Recopier la fonction incriminée dans l'état global.";
						handled = true;
					}
					if (handled == false && Match(rawMessage, @"(.*) is not a function or does not exist", out subMatch) == true)
					{
						string functionName = subMatch.Groups[1].Captures[0].Value;
						message = string.Format("L'identificateur \"{0}\" n'est pas une fonction et n'existe pas.", functionName);
						hint = "Vérifier la syntaxe et que l'élement est bien déclaré.";
						handled = true;
					}
					if (handled == false && Match(rawMessage, @"cannot call the member function (.*) alone or on a type, must call it on a variable", out subMatch) == true)
					{
						string functionName = subMatch.Groups[1].Captures[0].Value;
						message = string.Format("La fonction membre \"{0}\" ne peut être appelée seule ou sur un type. Celle-ci doit être appeler sur une variable.", functionName);
						hint = "Vérifier que la fonction appartient au script appelé.";
						handled = true;
					}
					// The input and character forms share one message. If the first pattern fails,
					// the second is tried and subMatch holds its result.
					if (handled == false && (Match(rawMessage, @"mismatched input '(.*)' expecting .*", out subMatch) == true || Match(rawMessage, @"mismatched character '(.*)' expecting .*", out subMatch) == true))
					{
						string input = subMatch.Groups[1].Captures[0].Value;
						message = string.Format("L'élément {0} n'a de signification dans ce contexte.", input);
						hint = "Les variables et propriétés ne doivent pas être déclarées dans un état. Les noms de états ne doit pas être encadré de guillemets.";
						handled = true;
					}
					if (handled == false && Match(rawMessage, @"error while attempting to read script (.*):", out subMatch) == true)
					{
						string input = subMatch.Groups[1].Captures[0].Value;
						message = string.Format("Impossible de compiler le script \"{0}\" pour cause d'anomalies.", input);
						hint = "Corriger toutes les autres erreurs.";
						handled = true;
					}
					// The captured token is not used, so this message is generic.
					if (handled == false && Match(rawMessage, @"missing EOF at '(.*)'", out subMatch) == true)
					{
						message = "L'élément est mal constituée.";
						hint = "Vérifier que l'élément est bien déclarée.";
						handled = true;
					}
					// These two are compared as whole strings, so any extra text in the compiler
					// message makes them fall through to the raw text.
					if (handled == false && rawMessage == "only arrays can be indexed")
					{
						message = "Seuls les tableaux sont des élements indexés.";
						hint = "Convertisser la variable en tableau, ou modifier votre code.";
						handled = true;
					}
					if (handled == false && rawMessage == "type mismatch while assigning to a none (cast missing or types unrelated)")
					{
						message = "Erreur de typage lors de l'affectation.";
						hint = "Vérifier que les deux parties de l'affectation sont du même type.";
						handled = true;
					}
					if (handled == false && Match(rawMessage, @"no viable alternative at input '(.*)'", out subMatch) == true)
					{
						string input = subMatch.Groups[1].Captures[0].Value;
						message = string.Format("L'élément \"{0}\" est inattendu.", input);
						hint = "Dans le cadre d'une propriété, ne déclarer pas celle-ci comme automatique tout en déclarant son corps.";
						handled = true;
					}
					// Unrecognized messages keep the compiler's English text and an empty hint.
					if (handled == false)
						message = rawMessage;
				}
				else
				{
					message = rawMessage;
				}

				// ScriptName's setter strips the folder and the .psc extension from the captured
				// name, and RawMessage is trimmed again on assignment.
				errors.Add(new CompilationError() { ScriptName = scriptName, Row = row, Column = col, RawMessage = rawMessage, Message = message, Hint = hint });
			}
			return errors;
		}


		#endregion
	}
}
