/*
 * Gathers stateless helpers used across the game. They turn facing values into radians and step
 * offsets and wrap rotation indices into 0..3. They also clamp and wrap numbers, map buttons and
 * player indices to colours, build uniform vectors, and parse or trim decimal text. The struct
 * holds no fields, so it can be created anywhere with new Func(). RotationDir and RotationVecDir
 * both call FixRotation to wrap an out-of-range direction before calling themselves again. The
 * text parsers go through Convert and so follow the current culture.
 */
using System;

namespace Game1
{
    public struct Func
    {
        public float FaceingToRotation(FacingDir faceing)
        {
            // Each facing step is a quarter turn, so an enum value of 2 gives pi radians.
            return (int)faceing * Microsoft.Xna.Framework.MathHelper.PiOver2; //1,5707965 = orto i radianer (90grader)
        }
        public int FixRotation(int intRotation)
        {
            // Wraps by a single 4 only, so inputs from -4 to 7 land in 0..3: 5 gives 1 and -1
            // gives 3.
            if (intRotation > 3)
            {
                intRotation -= 4;
            }
            else if (intRotation < 0)
            {
                intRotation += 4;
            }
            return intRotation;
        }
        public void RotationDir(ref int Xdir, ref int Ydir, int Rotation, int Add)
        {
            // Direction 0 decreases Y, 1 increases X, 2 increases Y and 3 decreases X, each by
            // Add.
            switch (Rotation)
            {
                case 0:
                    Ydir -= Add;
                    break;
                case 2:
                    Ydir += Add;
                    break;
                case 3:
                    Xdir -= Add;
                    break;
                case 1:
                    Xdir += Add;
                    break;
                default:
                    // Other directions are wrapped with FixRotation and handled by a second call,
                    // so 4 acts like 0 and -1 like 3.
                    RotationDir(ref Xdir, ref Ydir, FixRotation(Rotation), Add);
                    break;
            }
        }
        public void RotationVecDir(ref Microsoft.Xna.Framework.Vector2 dir, FacingDir facing, float Add)
        {
            switch (facing)
            {
                case FacingDir.NORTH:
                    dir.Y -= Add;
                    break;
                case FacingDir.SOUTH:
                    dir.Y += Add;
                    break;
                case FacingDir.WEST:
                    dir.X -= Add;
                    break;
                case FacingDir.EAST:
                    dir.X += Add;
                    break;
                default:
                    // As in RotationDir, other facing values are wrapped through FixRotation
                    // before the second call.
                    RotationVecDir(ref dir, (FacingDir)FixRotation((int)facing), Add);
                    break;
            }
        }
        /// <summary>
        /// Both bounds are inclusive, so a value equal to either bound counts as inside.
        /// </summary>
        public bool InsideIntBounds(int value, int lowerBound, int upperBound)
        {
            return value >= lowerBound && value <= upperBound;
        }
        public bool InsideFloatBounds(float value, float lowerBound, float upperBound)
        {
            return value >= lowerBound && value <= upperBound;
        }

        /// <summary>
        /// Clamps into the range: 12 with bounds 0 and 10 gives 10, and -3 gives 0.
        /// </summary>
        public float SetBounds(float value, float lowerBound, float upperBound)
        {
            if (value < lowerBound)
            {
                value = lowerBound;
            }
            else if (value > upperBound)
            {
                value = upperBound;
            }
            return value;
        }

        /// <summary>
        /// Wraps a value that leaves the range around to the other end, counting the range in whole
        /// steps. With bounds 0 and 9, -1 becomes 9 + 1 - 1 = 9 and 11 becomes 0 - 1 + 2 = 1.
        /// </summary>
        public float SetBoundsRollover(float value, float lowerBound, float upperBound)
        {
            if (value < lowerBound)
            {
                value = upperBound + 1f - Math.Abs(lowerBound - value);
            }
            else if (value > upperBound)
            {
                value = lowerBound - 1f + Math.Abs(value - upperBound);
            }
            return value;
        }

        /// <summary>
        /// Adds two facings as quarter turns and wraps once: 3 plus 2 gives 5, which becomes 1.
        /// </summary>
        public FacingDir facingAdd(FacingDir dir1, FacingDir dir2)
        {
            int result = (int)dir1 + (int)dir2;
            if (result >= 4)
            {
                result -= 4;
            }
            return (FacingDir)result;
        }
        public int Sign(float value)
        {
            if (value == 0)
            {
                return 0;
            }
            else if (value > 0)
            {
                return 1;
            }
            return -1;
        }
        /// <summary>
        /// Buttons without a case fall back to white.
        /// </summary>
        public Microsoft.Xna.Framework.Color ButtonColor(numBUTTON button)
        {
            Microsoft.Xna.Framework.Color c = Microsoft.Xna.Framework.Color.White;
            switch (button)
            {
                case numBUTTON.A:
                    c = Microsoft.Xna.Framework.Color.Green;
                    break;
                case numBUTTON.B:
                    c = Microsoft.Xna.Framework.Color.Red;
                    break;
                case numBUTTON.X:
                    c = Microsoft.Xna.Framework.Color.Blue;
                    break;
                case numBUTTON.Y:
                    c = Microsoft.Xna.Framework.Color.Yellow;
                    break;
                case numBUTTON.BigButton:
                    c = Microsoft.Xna.Framework.Color.White;
                    break;
            }
            return c;
        }
        /// <summary>
        /// Indices 0 to 3 match ButtonColor's A, B, X, Y colours (green, red, blue, yellow). 4 and
        /// 5 get dark gray and dark blue, and any other index gets white.
        /// </summary>
        public Microsoft.Xna.Framework.Color PlayerColor(int index)
        {
            Microsoft.Xna.Framework.Color c = Microsoft.Xna.Framework.Color.White;
            switch (index)
            {
                case 0:
                    c = Microsoft.Xna.Framework.Color.Green;
                    break;
                case 1:
                    c = Microsoft.Xna.Framework.Color.Red;
                    break;
                case 2:
                    c = Microsoft.Xna.Framework.Color.Blue;
                    break;
                case 3:
                    c = Microsoft.Xna.Framework.Color.Yellow;
                    break;
                case 4:
                    c = Microsoft.Xna.Framework.Color.DarkGray;
                    break;
                case 5:
                    c = Microsoft.Xna.Framework.Color.DarkBlue;
                    break;
            }
            return c;
        }
        /// <summary>
        /// Hands the text to a new GamePlay.Calculator on each call; the parsing rules live there.
        /// </summary>
        public double TextValue(string text)
        {
            GamePlay.Calculator calc = new GamePlay.Calculator();
            return calc.TextValue(text);
        }
        /// <summary>
        /// Compares the number with its int-truncated copy: 2.5 becomes 2, so it reports true; 3.0
        /// stays 3 and reports false.
        /// </summary>
        public bool HasDecimal(double number)
        {
            return number != Convert.ToDouble((int)number);
        }
        /// <summary>
        /// Returns a vector with both components set to val, so V2(0.6f) is (0.6, 0.6).
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 V2(float val)
        {
            Microsoft.Xna.Framework.Vector2 v = Microsoft.Xna.Framework.Vector2.Zero;
            v.X = val;
            v.Y = val;
            return v;
        }
        public Microsoft.Xna.Framework.Vector3 V3(float val)
        {
            Microsoft.Xna.Framework.Vector3 v = Microsoft.Xna.Framework.Vector3.Zero;
            v.X = val;
            v.Y = val;
            v.Z = val;
            return v;
        }
        /// <summary>
        /// Splits on the first ',' or '.' and rebuilds the fraction from its digits. For "3.25",
        /// fractionPart is 25, which has two digits, so it becomes 25/100 and the result is 3.25.
        /// </summary>
        public double UnsafeTextVal(string text)
        {
            // Empty text and a lone minus sign both read as 0 instead of being passed to Convert.
            if (text == "" || text == "-") return 0;
            int separatorIx = 0;
            double fractionPart = 0;
            foreach (char c in text)
            {
                if (c == ',' || c == '.')
                {
                    break;
                }
                separatorIx++;
            }

            // The scan ran to the end without finding a separator, so the whole string is
            // converted as it is.
            if (separatorIx == text.Length)
            {
                return Convert.ToDouble(text);
            }
            else if (separatorIx + 1 == text.Length)
            {
                // A separator in the last position has no fraction digits, so it is removed and
                // "7." reads as 7.
                return Convert.ToDouble(text.Remove(separatorIx, 1));
            }

            // wholePart is the text before the separator and fractionPart the digits after it,
            // each converted on its own.
            double wholePart = Convert.ToDouble(text.Remove(separatorIx, text.Length - separatorIx));
            fractionPart = Convert.ToDouble(text.Remove(0, separatorIx + 1));

            // The divisor comes from the digit count of the fraction text, so leading zeros after
            // the separator count too ("3.05" gives 5/100).
            int fractionDivisor = text.Length - separatorIx - 1;
            fractionDivisor = (int)Math.Pow(10, fractionDivisor);
            fractionPart /= fractionDivisor;

            // The fraction takes the sign of the whole number, so "-2.5" gives -2 - 0.5.
            if (text.StartsWith("-"))
            {
                fractionPart = -fractionPart;
            }
            return wholePart + fractionPart;
        }
        /// <summary>
        /// Filters free input down to a number that can be parsed. Only digits, a leading '-' and
        /// the first ',' or '.' survive, and that separator is rewritten to the current culture's
        /// one. "1.2.3" gives 1.23, and "a5" gives 5.
        /// </summary>
        public double safeStringValue(string value)
        {
            bool hasHaddedComma = false;
            string safeValue = "";
            // Formatting 0.1 with the current culture gives "0.1" or "0,1", so the second
            // character is that culture's decimal separator.
            string sample = Convert.ToString(0.1);
            char decimalSeparator = sample[1];

            foreach (char c in value)
            {
                if (c == ',' || c == '.')
                {
                    if (!hasHaddedComma)
                    {
                        if (safeValue == "")
                        {
                            // A separator with nothing before it gets a leading 0, so ".5" is
                            // parsed as "0.5".
                            safeValue = "0" + decimalSeparator;
                        }
                        else
                        {
                            safeValue += decimalSeparator;
                        }
                        hasHaddedComma = true;
                    }
                }
                // A leading '-' is the sign the calculator keeps with the number.
                if ((c == '-' && safeValue == "") ||
                    c == '0' || 
                    c == '1' || 
                    c == '2' || 
                    c == '3' || 
                    c == '4' || 
                    c == '5' || 
                    c == '6' || 
                    c == '7' || 
                    c == '8' || 
                    c == '9' )
                {
                    safeValue += c;
                }
            }

            // Input with no digits, sign or separator leaves the string empty, and it reads as 0.
            if (safeValue == "")
            {
                return 0;
            }

            {
                // A trailing '.' gets a 0 appended, so "5." is parsed as "5.0".
                if (safeValue[safeValue.Length-1] == '.')
                {
                    safeValue += "0";
                }
            }
            return System.Convert.ToDouble(safeValue);

        }
        public string OnOffText(bool on)
        {
            if (on)
            {
                return "On";
            }
            else
            return "Off";
        }
        /// <summary>
        /// Indices above 3 fall back to player one; 0 to 3 cast straight to PlayerIndex One to
        /// Four.
        /// </summary>
        public Microsoft.Xna.Framework.PlayerIndex PlayerIx(int ix)
        {
            if (ix > 3)
            {
                return Microsoft.Xna.Framework.PlayerIndex.One;
            }
            else
            {
                return (Microsoft.Xna.Framework.PlayerIndex)ix;
            }
        }
        /// <summary>
        /// Cuts to the given number of decimals by trimming the string rather than rounding. For
        /// 3.14159 with 2 decimals the separator is at index 1, so 1 + 3 = 4 characters are kept
        /// and it returns 3.14.
        /// </summary>
        public double TrimmDecimal(double number, int decimals)
        {
            // Float noise is first rounded off at 15 significant digits, so 250.48899999999998
            // reads, and comes back, as 250.489 rather than being cut to 250.488.
            number = Convert.ToDouble(number.ToString("G15"));
            string num = Convert.ToString(number);
            // Whole numbers skip the cutting and come back unchanged.
            if (HasDecimal(number))
            {
                int separatorIx = 0;
                foreach (char c in num)
                {
                    if (c == ',' || c == '.')
                    {
                        break;
                    }
                    separatorIx++;
                }

                decimals++; //Inkludere val point
                string Cutter = "";
                // A number that already has no more decimals than asked for is returned as it is.
                if (num.Length > decimals + separatorIx)
                {
                    Cutter = num.Remove(separatorIx + decimals, num.Length - (separatorIx + decimals));
                    return Convert.ToDouble(Cutter);
                }
            }
            return number;
        }
    }
}
