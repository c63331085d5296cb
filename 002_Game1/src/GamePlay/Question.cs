/*
 * Builds random arithmetic question strings, and wrong answer values, for the quiz. ChangeDiff
 * must run first: it fills the list of question kinds for a difficulty and the list
 * basicCalcQuestion draws from, and it sets basicNumbRow. basicCalcQuestion picks one kind and
 * writes an expression into question. It draws operands through randomNumber, whose range grows
 * with a level, and passes lower levels such as diffLevel - 1 for smaller operands. AnswerDiff
 * moves a value away from the correct answer to make a wrong option. One Random instance serves
 * every draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Game1.GameState;

namespace Game1.GamePlay
{
    class Question
    {
        private Func functions = new Func();

        private Random RND = new Random();

        /// <summary>
        /// The kinds basicCalcQuestion chooses among. It is null until ChangeDiff is called with a
        /// difficulty from 0 to 8.
        /// </summary>
        public List<Calc> basicCalculations;
        /// <summary>
        /// The wider set of kinds for the same difficulty; in each case it contains every kind in
        /// basicCalculations.
        /// </summary>
        public List<Calc> calculations;


        /// <summary>
        /// Holds the last generated expression: basicCalcQuestion replaces it and parantese appends
        /// to it.
        /// </summary>
        public string question = "1+1=?";
        /// <summary>
        /// Cases 0 and 1 of ChangeDiff don't assign this, so there it keeps its previous value (0
        /// on a new instance).
        /// </summary>
        private int basicNumbRow = 0;

        public void ChangeDiff(StateHandler handler)
        {
            // A difficulty outside 0 to 8 matches no case and leaves both lists as they were.
            switch (handler.Difficulty)
            {
                case 0: //very easy
                    calculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.To10,
                    };
                    basicCalculations = new List<Calc>()
                    {
                        Calc.Add,
                    };
                    break;
                case 1: //Easy
                    calculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.To10,
                    };
                    basicCalculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                    };
                    break;
                case 2: //Normal
                    calculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.To10,
                    };
                    basicCalculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                    };
                    basicNumbRow = 1;
                    break;
                case 3: //Normal +
                    calculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.Multi,
                    };
                    basicCalculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.Multi,
                    };
                    basicNumbRow = 1;
                    break;
                case 4:
                    calculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.Multi,
                        Calc.AddSubMix,
                        Calc.X,
                    };
                    basicCalculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.Multi,
                    };
                    basicNumbRow = 2;
                    break;
                case 5: //expreet
                    calculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.Multi,
                        Calc.Div,
                        Calc.AddSubMix,
                        Calc.X,
                    };
                    basicCalculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.Multi,
                    };
                    basicNumbRow = 2;
                    break;
                case 6: //Impossible
                    calculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.Multi,
                        Calc.Div,
                        Calc.AddSubMix,
                        Calc.AllMix,
                        Calc.X,
                    };
                    basicCalculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.Multi,
                        Calc.Div,
                    };
                    basicNumbRow = 3;
                    break;
                case 7: //Impossible +
                    calculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.Multi,
                        Calc.Div,
                        Calc.AddSubMix,
                        Calc.AllMix,
                        Calc.X,
                        Calc.Bool,
                    };
                    basicCalculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.Multi,
                        Calc.Div,
                    };
                    basicNumbRow = 3;
                    break;
                case 8:
                    calculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.Multi,
                        Calc.Div,
                        Calc.AddSubMix,
                        Calc.AllMix,
                        Calc.X,
                        Calc.Bool,
                    };
                    basicCalculations = new List<Calc>()
                    {
                        Calc.Add,
                        Calc.Sub,
                        Calc.Multi,
                        Calc.Div,
                    };
                    basicNumbRow = 4;
                    break;
            }
        }

        private void parantese(
            string sign,
            int diff)
        {
            // Appends a bracketed pair such as (12+7) to the current question, so the caller must
            // have written the left part first.
            question += "(" + rndNumberText(diff) + sign + rndNumberText(diff) + ")";
        }

        public double randomNumber(int diff)
        {
            double number = 0;

            double Max_Number = 1;
            double Min_Number = 0;
            // Only levels 7 and above, including the default range for 10 and up, give fractional
            // numbers.
            bool decimals = (diff > 6);

            // Negative levels come from callers that subtract from the difficulty. For example,
            // the second Add operand at difficulty 0 uses level -1, which gives 1 to 8.
            switch (diff)
            {
                case -3: //very easy
                    Min_Number = 1;
                    Max_Number = 5;
                    break;
                case -2: //very easy
                    Min_Number = 1;
                    Max_Number = 5;
                    break;
                case -1: //very easy
                    Min_Number = 1;
                    Max_Number = 9;
                    break;
                case 0: //very easy
                    Min_Number = 1;
                    Max_Number = 10;
                    break;
                case 1: //Easy
                    Min_Number = 2;
                    Max_Number = 20;
                    break;
                case 2: //Normal
                    Min_Number = 2;
                    Max_Number = 40;
                    break;
                case 3: //Normal +
                    Min_Number = 2;
                    Max_Number = 50;
                    break;
                case 4:
                    Min_Number = 2;
                    Max_Number = 80;
                    break;
                case 5: //expreet
                    Min_Number = 2;
                    Max_Number = 100;
                    break;
                case 6: //Impossible
                    Min_Number = 2;
                    Max_Number = 200;
                    break;
                case 7: //Impossible +
                    Min_Number = 2;
                    Max_Number = 500;
                    break;
                case 8:
                    Min_Number = 2;
                    Max_Number = 1000;
                    break;
                case 9:
                    Min_Number = 2;
                    Max_Number = 5000;
                    break;
                default:
                    Min_Number = 2;
                    Max_Number = 1000;
                    break;
            }

            if (decimals)
            {
                // After Min_Number is added, fractional draws fall in [Min_Number, Max_Number),
                // for example from 2 up to just below 500 at level 7.
                number = RND.NextDouble() * (Max_Number - Min_Number);
            }
            else
            {
                // RND.Next excludes its bound, so whole numbers run from Min_Number to Max_Number
                // - 1: level 0 gives 1 to 9 and level -3 gives 1 to 4.
                number = RND.Next((int)(Max_Number - Min_Number));
            }

            number = Min_Number + number;

            if (number == 0)
            {
                number = 2; //cannot be 0;
            }
            else if ((number == 1)
                && (diff > 2))
            {
                number = 10;
            }

            return functions.TrimmDecimal(number, 3);
        }

        public string rndNumberText(int diff)
        {
            return Convert.ToString(randomNumber(diff));
        }

        public void basicCalcQuestion(int diffLevel, bool allowDecimal)
        {
            string first;
            string second;
            string temp;

            // Each kind in the list is equally likely. The list must have been set by ChangeDiff
            // and must not be empty.
            switch (basicCalculations[RND.Next(basicCalculations.Count)])
            {
                case Calc.Add:
                    // The second operand comes from one level lower, so at difficulty 2 it is
                    // drawn from 2 to 19, against 2 to 39 for the first.
                    question = rndNumberText(diffLevel) + "+" + rndNumberText(diffLevel - 1);
                    break;
                case Calc.Sub:
                    first = rndNumberText(diffLevel);
                    second = rndNumberText(diffLevel - 1);
                    // Below difficulty 3 the larger number goes first, so the answer is not
                    // negative; for example, 5 and 12 become 12-5.
                    if (diffLevel < 3)
                        if (Convert.ToDouble(first) < Convert.ToDouble(second))
                        {
                            temp = first; first = second; second = temp;
                        }
                    question = first + '-' + second;
                    break;
                case Calc.Multi:
                    question = rndNumberText(diffLevel - 1) + "*";
                    int num = RND.Next(100);

                    // num is 0 to 99. A bracketed second factor is used only when num is at most
                    // 60, diffLevel is at least 6 and allowDecimal is set. Then 40 of the 100
                    // values give (a+b), 21 give (a-b), and the other 39 give a plain factor.
                    if (!(num <= 60 && diffLevel >= 6 && allowDecimal))
                    {
                        question += rndNumberText(diffLevel - 1);
                    }
                    else if (num > 20)
                    {
                        // Bracket operands use diffLevel - 2, so at difficulty 6 they come from
                        // level 4 (2 to 79).
                        parantese("+", diffLevel - 2);
                    }
                    else
                    {
                        parantese("-", diffLevel - 2);
                    }
                    break;
                case Calc.Div:
                    if (diffLevel < 5 || !allowDecimal)
                    {
                        double quotient = randomNumber(diffLevel);
                        double divisor = randomNumber(diffLevel - 2);

                        // The dividend is built from the answer, so the division comes out even:
                        // quotient 7 and divisor 3 give the question 21/3.
                        double dividend = quotient * divisor;

                        question = Convert.ToString(dividend) + '/' + Convert.ToString(divisor);
                    }
                    else
                    {
                        int num2 = RND.Next(100);
                        // At difficulty 5 this test always picks the plain a/b. Above 5, num2 up
                        // to 60 gives a bracketed divisor, with + for 21 to 60 and - for 0 to 20.
                        if (!(num2 <= 60 && diffLevel != 5))
                            question = rndNumberText(diffLevel) + '/' + rndNumberText(diffLevel - 2);
                        else if (num2 > 20)
                            question = rndNumberText(diffLevel) + "/(" + rndNumberText(diffLevel - 2) + "+" + rndNumberText(diffLevel - 2) + ")";
                        else
                        {
                            // The second number is drawn again while it equals the first, so the
                            // bracket is never 0.
                            first = rndNumberText(diffLevel - 2);
                            do
                            {
                                second = rndNumberText(diffLevel - 2);
                            } while (second == first);
                            question = rndNumberText(diffLevel) + "/(" + first + "-" + second + ")";
                        }
                    }
                    break;
            }
        }

        public void AnswerDiff(ref double wrongAnswer, double answer, int add)
        {
            // The step is drawn from [0, max), with max capped at 100. So an answer of 250 moves
            // by under 100 per unit of add, while an answer of 42 moves by under 42.
            double max = answer;
            if (max > 100)
            {
                max = 100;
            }
            double step = RND.NextDouble() * max;
            // For a whole-number answer, a fractional step is cut toward zero by the Int32 cast
            // (21.7 becomes 21), so the wrong answer stays whole.
            if (functions.HasDecimal(step) &&
                !functions.HasDecimal(answer))
            {
                step = Convert.ToDouble((Int32)step);
            }
            // A step of 0 becomes 1, so a nonzero add always changes wrongAnswer. For a negative
            // answer the step drawn is zero or below.
            if (step == 0)
            {
                step = 1;
            }
            // add sets the direction and size: add -2 with step 21 lowers the value by 42.
            wrongAnswer += add * step;
        }
    }

}
