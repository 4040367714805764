using System;
using System.Reflection;
using Microsoft.Xna.Framework;

namespace BailoutExtreme
{
    /// <summary>
    /// One entry of a MenuScreen: its text, its offset from the menu's line, and the two XNA colour
    /// names it is drawn in, the first while the player is on it.
    /// </summary>
    class MenuEntry
    {
        #region Fields

        string text;
        Vector2 position;
        string selectedColour;
        string colour;

        /// <summary>
        /// True while the player is on this entry; MenuScreen.Update keeps it.
        /// </summary>
        public bool OnEntry;

        #endregion

        #region Properties


        public string Text
        {
            get { return text; }
            set { text = value; }
        }


        public Vector2 Position
        {
            get { return position; }
        }


        /// <summary>
        /// The colour named for the entry's state, for example "red" gives Color.Red.
        /// </summary>
        public Color Colour
        {
            get
            {
                PropertyInfo named = typeof(Color).GetProperty(OnEntry ? selectedColour : colour,
                    BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);

                return (Color)named.GetValue(null);
            }
        }


        #endregion

        #region Events


        public event EventHandler<PlayerIndexEventArgs> Selected;


        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }


        #endregion

        #region Initialization


        public MenuEntry(string text, Vector2 position, string selectedColour, string colour)
        {
            this.text = text;
            this.position = position;
            this.selectedColour = selectedColour;
            this.colour = colour;
        }


        #endregion
    }
}
