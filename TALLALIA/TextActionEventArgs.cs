/*
 * Event arguments carrying one string, given at construction and read-only afterwards through
 * Text.
 */
namespace TALLALIA
{
    using System;

    internal class TextActionEventArgs : EventArgs
    {
        private readonly string _text;

        public TextActionEventArgs( string text )
        {
            this._text = text;
        }

        public string Text
        {
            get
            {
                return this._text;
            }
        }
    }
}
