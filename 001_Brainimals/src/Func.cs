/*
 * Stateless helpers in a struct with no fields, so any default instance works. They cover
 * quarter-turn direction arithmetic on the values 0 to 3, inclusive range checks, clamping and
 * one-step wraparound, fixed color tables for buttons and player slots, and number handling.
 * RotationDir and RotationVecDir fold stray values through FixRotation and retry. TrimmDecimal
 * uses HasDecimal to skip whole numbers. TextValue passes expression text to a fresh Calculator.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

using Brainimals.GamePlay;

namespace Brainimals
{
    //Start Generell functions
    public struct Func
    {
        /// <summary>
        /// Multiplies the enum's underlying value by π/2, so a value of 2 gives π radians; nothing
        /// is folded, so values above 3 give a full turn or more.
        /// </summary>
        public float FaceingToRotation(FacingDir faceing)
        {
            return ((float)faceing * MathHelper.PiOver2);
        }

        /// <summary>
        /// Applies a single correction of 4, so only inputs from -4 to 7 land in 0 to 3: 5 becomes
        /// 1 and -1 becomes 3, while 9 comes back as 5.
        /// </summary>
        public int FixRotation(int intRotation)
        {
            if (intRotation > 3)
                intRotation -= 4;
            else if (intRotation < 0)
                intRotation += 4;
            return intRotation;
        }

        public void RotationDir(ref int Xdir, ref int Ydir, int Rotation, int Add)
        {
            switch (Rotation)
            {
                case 0:
                    Ydir = Ydir - Add;
                    break;
                case 2:
                    Ydir = Ydir + Add;
                    break;
                case 3:
                    Xdir = Xdir - Add;
                    break;
                case 1:
                    Xdir = Xdir + Add;
                    break;
                // Any index without a case is folded by FixRotation and retried, moving 4 closer
                // each pass until it reaches 0 to 3: 9 goes to 5, then 1, and Add is added to
                // Xdir.
                default:
                    RotationDir(ref Xdir, ref Ydir, FixRotation(Rotation), Add);
                    break;
            }

        }

        /// <summary>
        /// Uses the same axis mapping as RotationDir, on a Vector2 keyed by FacingDir; a facing
        /// without a case is cast to int, folded and retried.
        /// </summary>
        public void RotationVecDir(ref Vector2 dir, FacingDir facing, float Add)
        {

            switch (facing)
            {
                case FacingDir.NORTH:
                    dir.Y = dir.Y - Add;
                    break;
                case FacingDir.SOUTH:
                    dir.Y = dir.Y + Add;
                    break;
                case FacingDir.WEST:
                    dir.X = dir.X - Add;
                    break;
                case FacingDir.EAST:
                    dir.X = dir.X + Add;
                    break;
                default:
                    RotationVecDir(ref dir, (FacingDir)FixRotation((int)facing), Add);
                    break;
            }
        }


        /// <summary>
        /// return 1 if number is inside the max&min bounds.
        /// </summary>
        public bool InsideIntBounds(int value, int lowerBound, int upperBound)
        {
            // Both ends are inclusive, so 10 in 0..10 is true; if lowerBound exceeds upperBound,
            // no value passes.
            return (value >= lowerBound && value <= upperBound);
        }
        /// <summary>
        /// return 1 if number is inside the max&min bounds.
        /// </summary>
        public bool InsideFloatBounds(float value, float lowerBound, float upperBound)
        {
            // This is the same inclusive test for floats; a NaN value fails both comparisons and
            // returns false.
            return (value >= lowerBound && value <= upperBound);
        }
        /// <summary>
        /// O <= paramets <= max/min
        /// </summary>
        public float SetBounds(float value, float lowerBound, float upperBound)
        {
            // Clamps to the nearer bound: 12 with 0..10 gives 10, and -3 gives 0.
            if (value < lowerBound)
                value = lowerBound;
            else if (value > upperBound)
                value = upperBound;
            return value;
        }

        public float SetBoundsRollover(float value, float lowerBound, float upperBound)
        {
            // Wraps as if the range held upperBound-lowerBound+1 integer slots: with 0..9, -1
            // gives 10-1 = 9.
            if (value < lowerBound)
            {
                value = (upperBound + 1) - Math.Abs(lowerBound - value);
            }
            else if (value > upperBound)
            {
                // Above the range, with 0..9, 11 gives -1+2 = 1 and 10 gives 0; only one wrap is
                // applied, so -15 gives -5, still outside.
                value = (lowerBound - 1) + Math.Abs(value - upperBound);
            }
            return value;
        }
        /// <summary>
        /// facingDir from obj1 plush facingDir from obj2 on on same line // pointing same way
        /// </summary>
        public FacingDir facingAdd(FacingDir dir1, FacingDir dir2)
        {
            // Adds the two quarter-turn values and folds once: 3 and 2 give 5, reduced to 1.
            int newDir = (int)dir1 + (int)dir2;
            if (newDir >= 4)
            {
                newDir -= 4;
            }
            return (FacingDir)newDir;
        }

        public int Sign(float value)
        {
            // Returns -1, 0 or 1; NaN fails both tests and yields -1.
            if (value == 0)
            { return 0; }
            else
            {
                if (value > 0)
                { return 1; }
            }
            return -1;
        }

        public Color ButtonColor(numBUTTON button)
        {
            // Any button without a case falls through to White, as BigButton does explicitly.
            Color reValue = Color.White;
            switch (button)
            {
                case numBUTTON.A:
                    reValue = Color.Green;
                    break;
                case numBUTTON.B:
                    reValue = Color.Red;
                    break;
                case numBUTTON.X:
                    reValue = Color.Blue;
                    break;
                case numBUTTON.Y:
                    reValue = Color.Yellow;
                    break;
                case numBUTTON.BigButton:
                    reValue = Color.White;
                    break;
            }
            return reValue;
        }
        public Color PlayerColor(int index)
        {
            // Indices 0 to 3 use the same colors as A, B, X and Y in ButtonColor; 4 and 5 get dark
            // shades, and any other index stays White.
            Color reValue = Color.White;
            switch (index)
            {
                case 0:
                    reValue = Color.Green;
                    break;
                case 1:
                    reValue = Color.Red;
                    break;
                case 2:
                    reValue = Color.Blue;
                    break;
                case 3:
                    reValue = Color.Yellow;
                    break;
                case 4:
                    reValue = Color.DarkGray;
                    break;
                case 5:
                    reValue = Color.DarkBlue;
                    break;
            }
            return reValue;
        }
        //End Generel functions

        /// <summary>
        /// calculate the value of a text like "2+3*4+2*3"
        /// </summary>
        public double TextValue(string text)
        {
            // A new Calculator is made on every call, so no state is kept between calls here.
            Calculator calculator = new Calculator();
            return calculator.TextValue(text);
        }

        public bool HasDecimal(double number)
        {
            // The int cast truncates toward zero, so 2.5 is compared with 2.0 and reports true,
            // while -3.0 compares equal and reports false.
            return number != Convert.ToDouble((int)number);
        }

        public double TrimmDecimal(double number, int decimals)
        {
            // Convert.ToString follows the current culture, which is why the scan below accepts
            // either a comma or a dot as the separator.
            string nr = Convert.ToString(number);
            if (HasDecimal(number))
            {
                int txtPos = 0;
                foreach(char c in nr)
                {
                    if(c == ',' || c == '.')
                    {
                        break;
                    }
                    txtPos++;
                }
                // txtPos + 1 + decimals keeps the separator plus decimals digits: 3.14159 with
                // decimals 3 has txtPos 1, keeps "3.141" and returns 3.141.
                if (nr.Length > txtPos + 1 + decimals)
                {
                    return Convert.ToDouble(nr.Remove(txtPos + 1 + decimals, nr.Length - (txtPos + 1 + decimals)));
                }
            }
            // Whole numbers, and values with no more fraction digits than decimals, come back
            // unchanged.
            return number;
        }

    }
}
