// Stand-in for Unity's on-screen keyboard: Open makes the one keyboard on screen; the host's `type` command gives it text and closes it with Done.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public class TouchScreenKeyboard
    {
        public enum Status { Visible, Done, Canceled, LostFocus }
        /// <summary>The keyboard open on screen, if any.</summary>
        public static TouchScreenKeyboard current;
        public string text { get; set; }
        public Status status { get; set; } = Status.Visible;
        public bool active { get; set; } = true;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false)
        {
            current = new TouchScreenKeyboard { text = text };
            return current;
        }

        /// <summary>The user types text and presses Done.</summary>
        public void Type(string typed)
        {
            text = typed;
            status = Status.Done;
            active = false;
        }
    }
}
