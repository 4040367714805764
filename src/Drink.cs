using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BailoutExtreme
{
    /// <summary>
    /// The Drink
    /// </summary>
    class Drink
    {
        string Drinkname;
        GlassType glass;

        public string drinkname
        {
            get { return Drinkname; }
        }
        /// <summary>
        /// Each ingredient list runs in parallel with its amount list; AddAlcohol and AddMixer must
        /// always add to both so the indices stay matched.
        /// </summary>
        List<Alcohol> alco = new List<Alcohol>();
        List<float> alcoamt = new List<float>();
        List<Mixer> mix = new List<Mixer>();
        List<float> mixamt = new List<float>();
        List<Dash> dashes = new List<Dash>();
        List<Garnish> garnishes = new List<Garnish>();

        /// <summary>
        /// The Ingrienes
        /// </summary>
        public List<Alcohol> AlcoholList
        {
            get { return alco; }
        }

        bool ICE;
        string startInstruction;
        string finishInstruction;

        /// <summary>
        /// Adds an Alcohol to the Drink
        /// </summary>
        /// <param name="alcohol">The Alcohol Type</param>
        /// <param name="amount">The amount to add (float)</param>
        public void AddAlcohol(Alcohol alcohol, float amount)
        {
            alco.Add(alcohol);
            alcoamt.Add(amount);
        }

        /// <summary>
        /// Adds an Mixer to the Drink
        /// </summary>
        /// <param name="mixer">The Mixer Type (Soda,etc)</param>
        /// <param name="amount">The amount to add (float)</param>
        public void AddMixer(Mixer mixer, float amount)
        {
            mix.Add(mixer);
            mixamt.Add(amount);
        }

        /// <summary>
        /// Adds a Garnish to the Drink's After Process
        /// </summary>
        /// <param name="garn">The Garnish Type</param>
        public void AddGarnish(Garnish garn)
        {
            garnishes.Add(garn);
        }

        /// <summary>
        /// Adds a Dash of a type af Dash to the Drink
        /// </summary>
        /// <param name="dash">The Dash Type</param>
        public void AddDash(Dash dash)
        {
            dashes.Add(dash);
        }

        /// <summary>
        /// Adds an Instructional Set to the Start of the Drink
        /// </summary>
        /// <param name="instruction">The String type of Message</param>
        public void AddStartInst(string instruction)
        {
            // Only one start instruction is kept; a later call replaces the earlier one.
            startInstruction = instruction;
        }

        /// <summary>
        /// Adds an Instructional Set of the End of the Drink
        /// </summary>
        /// <param name="instruction">The String type of message</param>
        public void AddFinishInst(string instruction)
        {
            // Only one finish instruction is kept; a later call replaces the earlier one.
            finishInstruction = instruction;
        }

        /// <summary>
        /// Constructs a Drink
        /// </summary>
        /// <param name="nameit">The Name of the Drink</param>
        /// <param name="ice">Whether the Drink contains Ice</param>
        /// <param name="typeofglass">The Type of glass to be used</param>
        public Drink(string nameit, bool ice, GlassType typeofglass)
        {
            Drinkname = nameit;
            glass = typeofglass;
            ICE = ice;
        }

        /// <summary>
        /// The access method for the drink to create a recepit for viewing of the drink
        /// </summary>
        /// <returns></returns>
        public string ReturnDrink()
        {
            string recipe;
            char underscore = '_';
            char space = ' ';
            recipe = "No ingredients listed";
            // A drink with only dashes or garnishes still returns "No ingredients listed".
            if (alco.Count != 0 || mix.Count != 0)
            {
                recipe = "";
                if (ICE)
                {
                    // Underscores in enum names become spaces in the printed text.
                    recipe += "Start with a " + glass.ToString().Replace(underscore, space) + " Glass full of ice.\n";
                }
                else
                {
                    recipe += "Start with a " + glass.ToString().Replace(underscore, space) + " Glass.\n";
                }
                if (startInstruction != null)
                {
                    recipe += "\n" + startInstruction + "\n";
                }
                for (int i = 0; i < alco.Count; i++)
                {
                    Alcohol alcohol = alco[i];
                    string name = alcohol.ToString();
                    // Amounts are sentinels compared exactly: 0.25, 0.5 and 0.75 print as
                    // fractions, 99 means fill the glass and 50 means fill it halfway. Any other
                    // value prints as a plain number of ounces.
                    if (alcoamt[i] == .25f)
                    {
                        recipe += "1/4 oz " + name.Replace(underscore, space) + "\n";
                    }
                    else if (alcoamt[i] == .5f)
                    {
                        recipe += "1/2 oz " + name.Replace(underscore, space) + "\n";
                    }
                    else if (alcoamt[i] == .75f)
                    {
                        recipe += "3/4 oz " + name.Replace(underscore, space) + "\n";
                    }
                    else if (alcoamt[i] == 99f)
                    {
                        recipe += "Fill glass with " + name.Replace(underscore, space) + "\n";
                    }
                    else if (alcoamt[i] == 50)
                    {
                        recipe += "Fill glass halfway with " + name.Replace(underscore, space) + "\n";
                    }
                    else
                    {
                        recipe += alcoamt[i].ToString() + "oz " + name.Replace(underscore, space) + "\n";

                    }
                }
                // Mixers use the same amount codes as the alcohols above.
                for (int j = 0; j < mix.Count; j++)
                {
                    Mixer mixer = mix[j];
                    string name = mixer.ToString();
                    if (mixamt[j] == .25f)
                    {
                        recipe += "1/4 oz " + name.Replace(underscore, space) + "\n";
                    }
                    else if (mixamt[j] == .5f)
                    {
                        recipe += "1/2 oz " + name.Replace(underscore, space) + "\n";
                    }
                    else if (mixamt[j] == .75f)
                    {
                        recipe += "3/4 oz " + name.Replace(underscore, space) + "\n";
                    }
                    else if (mixamt[j] == 99f)
                    {
                        recipe += "Fill glass with " + name.Replace(underscore, space) + "\n";
                    }
                    else if (mixamt[j] == 50)
                    {
                        recipe += "Fill glass halfway with " + name.Replace(underscore, space) + "\n";
                    }
                    else
                    {
                        recipe += mixamt[j].ToString() + "oz " + name.Replace(underscore, space) + "\n";
                    }
                }
                for (int j = 0; j < dashes.Count; j++)
                {
                    Dash dash = dashes[j];
                    string name = dash.ToString();
                    recipe += "A dash of " + name.Replace(underscore, space) + "\n";
                }
                // Each garnish goes on its own line with a blank line before it, and the last line
                // has no trailing newline.
                for (int k = 0; k < garnishes.Count; k++)
                {
                    recipe += "\nGarnish with a " + (garnishes[k].ToString()).Replace(underscore, space);
                }
                if (finishInstruction != null)
                {
                    recipe += "\n" + finishInstruction;
                }
            }
            return recipe;
        }
    }
}
