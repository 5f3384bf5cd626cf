// Stand-in for Unity's on-screen keyboard: the host's `press TEXT` types TEXT into the open keyboard and closes it.
using System;

namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        public enum Status { Visible, Done, Canceled, LostFocus }

        public string text { get; private set; }

        public Status status { get; private set; }

        public static TouchScreenKeyboard Open(string text)
        {
            var keyboard = new TouchScreenKeyboard { text = text };
            Engine.LabelHandlers.Insert(0, keyboard.Type);
            Console.WriteLine("[Keyboard] open (type with: press TEXT)");
            return keyboard;
        }

        private bool Type(string typed)
        {
            Engine.LabelHandlers.Remove(Type);
            text = typed;
            status = Status.Done;
            Console.WriteLine("[Keyboard] typed: " + typed);
            return true;
        }
    }
}
