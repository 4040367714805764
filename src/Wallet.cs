using System;
using System.Collections.Generic;
using System.Linq;

namespace BailoutExtreme
{
    /// <summary>
    /// Handles The Money and Bonuses
    /// </summary>
    public class Wallet
    {
        private int addedbonus;

        /// <summary>
        /// The Bonus that is passively added to the get
        /// </summary>
        public int AddedBonus
        {
            get { return addedbonus; }
            set { addedbonus = value; }
        }

        private int Maxslots;

        /// <summary>
        /// The Maxmimum Amount of Cards you can put into your hand
        /// </summary>
        public int MaxSlots
        {
            get { return Maxslots; }
            set { this.Maxslots = value; }
        }

        private List<MoneyType> InWallet = new List<MoneyType>();

        /// <summary>
        /// Constructs a new Wallet for your hand
        /// </summary>
        /// <param name="maxslots">The Max amount cards that can be placed in your wallet at anyone time</param>
        public Wallet(int maxslots)
        {
            this.Maxslots = maxslots;
        }

        /// <summary>
        /// Questions whether to add the Cash
        /// </summary>
        /// <param name="money">The money to add</param>
        public void AddtoWallet(MoneyType money)
        {
            // Once the wallet is full, further items are silently dropped.
            if (InWallet.Count < Maxslots)
            {
                InWallet.Add(money);
            }
        }
        /// <summary>
        /// Accesses the List
        /// </summary>
        public List<MoneyType> ThisWallet
        {
            // Returns the live list, so callers can change the contents without going through the
            // slot limit.
            get { return InWallet; }
        }
        /// <summary>
        /// Clears the Wallet
        /// </summary>
        public void ClearWallet()
        {
            InWallet.Clear();
        }

        /// <summary>
        /// Gets the total values of the Cards in the hand
        /// </summary>
        /// <returns>Returns the total value within the hand</returns>
        public int CountMoney()
        {
            int totalcash = 0;

            for (int i = 0; i < InWallet.Count; i++)
            {
                totalcash += CheckPoints(InWallet[i]);
            }

            return totalcash;
        }

        /// <summary>
        /// Counts the Bonuses within your hand and adds the Passive Bonus if it exists
        /// </summary>
        /// <returns>Returns the Bonus towards your money</returns>
        public int BonusCheck()
        {
            // Starts at 1, so a wallet with no bonuses still returns a multiplier of 1 plus the
            // passive bonus.
            int bonusvalue = 1;

            int paper=0;
            int coin=0;
            int gold=0;

            int count = InWallet.Count;

            // Only complete groups of three consecutive items, in the order they were added, are
            // scored; leftover items (count % 3) never count.
            int triples = count / 3;

            int checkingCountStart = 0;

            for (int i = 0; i < triples; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (InWallet[checkingCountStart] == MoneyType.Bill)
                    {
                        paper++;
                    }
                    if (InWallet[checkingCountStart] == MoneyType.Coins)
                    {
                        coin++;
                    }
                    if (InWallet[checkingCountStart] == MoneyType.Gold)
                    {
                        gold++;
                    }
                    checkingCountStart++;
                }

                    // Scoring for each triple: three paper adds 1, three coins adds 2, three gold
                    // adds 4, and one of each kind adds 3. Example: [Gold, Gold, Gold, Paper,
                    // Coins, Gold] gives 1 + 4 + 3 = 8.
                    if (paper == 3)
                    {
                        bonusvalue++;
                    }
                    if (coin == 3)
                    {
                        bonusvalue += 2;
                    }
                    if (gold == 3)
                    {
                        bonusvalue += 4;
                    }
                    if(gold==1 && coin==1 && paper==1)
                    {
                        bonusvalue += 3;
                    }
                // The counters are reset for each triple, so groups never mix.
                paper = 0;
                coin = 0;
                gold = 0;
            }

            return bonusvalue+addedbonus;
        }

        /// <summary>
        /// Type of item in hand and measures its value
        /// </summary>
        /// <param name="thistype">This type of dollar you are checking</param>
        /// <returns>Returns the value of the type of dollar you are checking</returns>
        public static int CheckPoints(MoneyType thistype)
        {
            int points;

            // Per-item values are 6, 12 and 20; any other value is worth 0.
            if (thistype == MoneyType.Bill)
            {
                points = 6;
            }
            else if (thistype == MoneyType.Coins)
            {
                points = 12;
            }
            else if (thistype == MoneyType.Gold)
            {
                points = 20;
            }
            else
            {
                points = 0;
            }


            return points;
        }

    }
}
