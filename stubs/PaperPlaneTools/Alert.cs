// Plain stand-in for the PaperPlaneTools native alert dialog: Show prints the alert on one line;
// the host presses a button with Alert.PressButton(n).
using System;
using System.Collections.Generic;

namespace PaperPlaneTools
{
    public class Alert
    {
        private static Alert lastShown;

        private readonly string title;
        private readonly string message;
        private readonly List<KeyValuePair<string, Action>> buttons = new List<KeyValuePair<string, Action>>();

        public Alert(string title, string message)
        {
            this.title = title;
            this.message = message;
        }

        public Alert SetPositiveButton(string label, Action handler)
        {
            buttons.Add(new KeyValuePair<string, Action>(label, handler));
            return this;
        }

        /// <summary>Without a handler the button only closes the alert.</summary>
        public Alert SetNeutralButton(string label, Action handler = null)
        {
            buttons.Add(new KeyValuePair<string, Action>(label, handler));
            return this;
        }

        public Alert Show()
        {
            string line = "[Alert] " + title + " | " + message + " |";
            for (int i = 0; i < buttons.Count; i++) line += " [" + i + "] " + buttons[i].Key;
            Console.WriteLine(line);
            lastShown = this;
            return this;
        }

        /// <summary>Host hook: presses button n (in the printed order) of the alert last shown, which
        /// closes it. False when no alert is open or it has no such button.</summary>
        public static bool PressButton(int n)
        {
            Alert alert = lastShown;
            if (alert == null || n < 0 || n >= alert.buttons.Count) return false;
            lastShown = null;
            if (alert.buttons[n].Value != null) alert.buttons[n].Value();
            return true;
        }
    }
}
