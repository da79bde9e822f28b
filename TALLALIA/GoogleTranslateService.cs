/*
 * Translates text from English to French by calling the public Google Translate web endpoint and
 * pulling the translated string out of its JSON reply. A network failure or an unrecognized reply
 * gives null instead of an exception.
 */
using System;
using System.Text;
using System.Web.Script.Serialization;
using System.Web;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace TALLALIA
{
	public class GoogleTranslateService : ITranslator
	{
		#region Public Methods

		public string Translate(string text)
		{
			string inputLanguageCode = "en";
			string outputLanguageCode = "fr";			
			string[] split;

			// A regional code is cut to its language part, e.g. "fr-FR" becomes "fr". Plain codes
			// pass unchanged.
			split = inputLanguageCode.Split('-');
			if (split.Length > 1)
				inputLanguageCode = split[0];
			split = outputLanguageCode.Split('-');
			if (split.Length > 1)
				outputLanguageCode = split[0];

			string url = string.Format(@"http://translate.google.com/translate_a/t" +
							@"?client=j&text={0}&hl=en&sl={1}&tl={2}",
							HttpUtility.UrlEncode(text),
							inputLanguageCode,
							outputLanguageCode);


			string json = null;
			try
			{
				using (WebClient client = new WebClient())
				{
					client.Headers.Add(HttpRequestHeader.UserAgent, "Mozilla/5.0");
					client.Headers.Add(HttpRequestHeader.AcceptCharset, "UTF-8");
					// Decodes the response body as UTF-8 so accented French characters come
					// through intact.
					client.Encoding = Encoding.UTF8;
					json = client.DownloadString(url);
				}
			}
			catch (Exception)
			{
				// Breaks only under a debugger; without one, Break would stop the program.
				if (Debugger.IsAttached)
					Debugger.Break();
				return null;
			}

			// Captures the JSON string literal that follows trans":, quotes included. The lazy .*?
			// stops at the first "," delimiter.
			string delimitedString = Regex.Match(json, @"trans"":("".*?""),""", RegexOptions.IgnoreCase).Groups[1].Value;
			if (string.IsNullOrEmpty(delimitedString))
			{
				if (Debugger.IsAttached)
					Debugger.Break();
				return null;
			}
			else
			{
				JavaScriptSerializer oSerializer = new JavaScriptSerializer();
				// Deserializing the quoted literal as a string undoes JSON escapes such as \" and
				// \n.
				return oSerializer.Deserialize(delimitedString, typeof(string)) as string;
			}
		}
		#endregion
	}
}
