/*
 * Contract that turns input text into translated text through one Translate method.
 */
namespace TALLALIA {
  public interface ITranslator {
    string Translate(string text);
  }

}
