/*
 * One entry in an AvalonEdit completion drop down. It shows its Text as content, with no image and
 * a fixed priority of 1. When chosen, it replaces the typed segment with Text. Text is set only
 * through the constructor, while callers may set Object and Description freely.
 */
namespace TALLALIA {
	using System;
	using System.Windows.Media;

	using ICSharpCode.AvalonEdit.CodeCompletion;
	using ICSharpCode.AvalonEdit.Document;
	using ICSharpCode.AvalonEdit.Editing;
	using TALLALIA.Model;

	/// <summary>
	/// Implements AvalonEdit ICompletionData interface to provide the entries in the
	/// completion drop down.
	/// </summary>
	public class PapyrusCompletionData : ICompletionData {
		private string _object;
		private string _text;
		private object _description;

		public PapyrusCompletionData( string text ) {
			this.Text = text;
		}

		public string Object {
			get => this._object;
			set => this._object = value;
		}

		public ImageSource Image {
			get {
				return null;
			}
		}

		public string Text {
			get => this._text;
			private set => this._text = value;
		}

		public object Content {
			get {
				return this.Text;
			}
		}

		public object Description {
			get => this._description;
			set => this._description = value;
		}

		public void Complete( TextArea textArea, ISegment completionSegment,
							EventArgs insertionRequestEventArgs ) {
			// The whole completion segment is swapped for Text, and RemoveAndInsert maps the
			// change as a removal followed by an insertion.
			textArea.Document.Replace( completionSegment.Offset, completionSegment.Length, this.Text,
									OffsetChangeMappingType.RemoveAndInsert );
		}

		public double Priority {
			get {
				return 1;
			}
		}
	}
}
