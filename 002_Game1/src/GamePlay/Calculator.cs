/*
 * Evaluates arithmetic text with +, -, *, /, brackets and decimal numbers, and gives 0 when
 * evaluation throws. value walks the text left to right. * and / fold each number into a running
 * result at once, while + and - hand the whole rest of the text to a recursive call and add its
 * value, which gives * and / the higher precedence. A '(' also recurses, and the nested call
 * reports through the shared read field how many characters it used, so the caller can skip past
 * the bracket. read is only meaningful right after a call returns.
 */
using System;

namespace Game1.GamePlay
{
    class Calculator
    {
        Func functions = new Func();
        // How many characters the last value call read, up to and with its ')' or '#'.
        int read = 0;

        /// <summary>
        /// The appended '#' marks the end, so a final pending * or / is still applied. Without it,
        /// "2*3" would stop after the '3' and return 2.
        /// </summary>
        public double TextValue(string text)
        {
            try
            {
                return value(text + "#");
            }
            catch
            {
                // Any exception yields 0 instead of propagating.
                return 0;
            }            
        }

        private double value(string text)
        {
            // part is the class of the current character. lastPart is the last operator handled in
            // place, which the next number completes. previousPart is the class of the character
            // before, which a '(' reads to decide how to combine.
            calcPart part = calcPart.NoPart;      
            calcPart lastPart = calcPart.NoPart;
            calcPart previousPart = calcPart.NoPart;
            
            // Digits, '.', ',' and a leading sign gathered since the last operator. They are
            // converted only when an operator or the end marker arrives.
            string stringNumber = "";
            double result = 0;

            char ch = ' ';
            bool end = false;
            int index = 0;


            // Parsing goes left to right. On '+' or '-', the rest of the text is evaluated
            // recursively and added, and parsing stops; a '-' stays on the rest as the sign of its
            // first number, so "5-2+1" evaluates as 5+(-2+1) = 4. On '(', the bracket is evaluated
            // up to its ')', which ends that call, and parsing goes on after it.
            while (index < text.Length && !end)//1+2*(3+4)
            {
                ch = text[index];
                switch (ch)
                {
                    case '0':
                        part = calcPart.Number;
                        break;
                    case '1':
                        part = calcPart.Number;
                        break;
                    case '2':
                        part = calcPart.Number;
                        break;
                    case '3':
                        part = calcPart.Number;
                        break;
                    case '4':
                        part = calcPart.Number;
                        break;
                    case '5':
                        part = calcPart.Number;
                        break;
                    case '6':
                        part = calcPart.Number;
                        break;
                    case '7':
                        part = calcPart.Number;
                        break;
                    case '8':
                        part = calcPart.Number;
                        break;
                    case '9':
                        part = calcPart.Number;
                        break;
                    case ',':
                        part = calcPart.Number;
                        break;
                    case '.':
                        part = calcPart.Number;
                        break;
                    case '+':
                        part = calcPart.Add;
                        break;
                    case '-':
                        // A '-' with no digits collected yet is read as a sign, unless it follows a
                        // bracket.
                        if (stringNumber == "" && lastPart != calcPart.RParantese)
                        {
                            part = calcPart.Number;
                        }
                        else
                        {
                            part = calcPart.Sub;
                        }
                        break;
                    case '*':
                        part = calcPart.Multi;
                        break;
                    case '/':
                        part = calcPart.Div;
                        break;
                    case '(':
                        part = calcPart.LParentese;
                        // A sign before a bracket negates it: -1 times the bracket.
                        if (stringNumber == "-")
                        {
                            stringNumber = "-1";
                        }
                        break;
                    case ')':
                        part = calcPart.RParantese;
                        break;
                    case '#':
                        part = calcPart.EndLine;
                        break;
                    default:
                        break;
                }

                if (part == calcPart.Number)
                {
                    stringNumber += ch;
                }
                else if (part != calcPart.NoPart)
                {
                    // With an operator pending, the gathered number completes it: "2*3#" sets the
                    // result to 2 at '*', then gives 2*3 = 6 at '#'. With none pending, the number
                    // simply becomes the result, as the first number does. A '(' never completes a
                    // pending operator here.
                    if (lastPart != calcPart.NoPart && part != calcPart.LParentese)
                    {
                        switch (lastPart)
                        {
                            case calcPart.Multi:
                                if (stringNumber != "")
                                {
                                    result *= functions.safeStringValue(stringNumber);
                                }
                                stringNumber = "";
                                break;
                            case calcPart.Div:
                                if (stringNumber != "")
                                {
                                    result /= functions.safeStringValue(stringNumber);
                                }
                                stringNumber = "";
                                break;
                            case calcPart.RParantese:
                                if (stringNumber != "")
                                {
                                    result *= functions.safeStringValue(stringNumber);                                    
                                }
                                stringNumber = "";
                                break;
                            default:
                                break;
                        }
                    }
                    else if (stringNumber != "")
                    {
                        result = functions.safeStringValue(stringNumber);
                        stringNumber = "";                        
                    }
                

                    

                    switch (part)
                    {
                        case calcPart.Add:
                        case calcPart.Sub:
                        case calcPart.LParentese:
                            // The '-' is handed on with the rest, as the sign of its first number.
                            if (part == calcPart.Sub)
                            {
                                index--;
                            }
                            string restText = text;
                            // The rest starts just after index. After the step back for '-', that
                            // means the rest starts with the '-'. An operator on the last
                            // character leaves "0" as the rest.
                            if (index >= 0 && index < text.Length - 1)
                            {
                                restText = text.Remove(0, index + 1);
                            }
                            else if (index + 1 >= text.Length)
                            {
                                restText = "0";
                            }

                            double restValue = value(restText);
                            // index now sits on the last character the nested call read, such as
                            // the bracket's ')', and the index++ at the bottom steps past it. For
                            // example, in "2*(3+4)#" the '(' is at 2 and the nested call reads 4
                            // characters, so index becomes 6, the ')'.
                            index += read;
                            // + and - end this call because the recursive value already covers the
                            // rest; a bracket lets parsing go on.
                            end = part != calcPart.LParentese;

                            switch (part)
                            {
                                case calcPart.Add:
                                    result += restValue;
                                    break;

                                case calcPart.Sub:
                                    result += restValue;
                                    break;

                                case calcPart.LParentese:
                                    // A '(' combines with the operator just before it, and
                                    // defaults to multiplying when no operator is there; at the
                                    // start the bracket is the running result. A number right
                                    // after the ')' is multiplied in.
                                    lastPart = calcPart.RParantese;
                                    switch (previousPart)
                                    {    
                                        case calcPart.NoPart:
                                            // For example, in "(2+3)*4#" the bracket becomes the
                                            // result 5, then '*' and '4' make 20.
                                            result = restValue;
                                            break;

                                        case calcPart.Add:
                                            result += restValue;
                                            break;

                                        case calcPart.Sub:
                                            result -= restValue;
                                            break;

                                        case calcPart.Div:
                                            result /= restValue;
                                            break;

                                        default:
                                            // Covers * and a number before the bracket, so "2(3)#"
                                            // gives 6. The "-1" made from a lone sign makes
                                            // "-(2)#" give -2.
                                            result *= restValue;
                                            break;
                                    }            
                                    break;
                            }
                            break;


                        default:
                            // Stores *, / or ')' as pending. A ')' ends this call and returns the
                            // bracket's value to the caller.
                            lastPart = part;
                            end = part == calcPart.RParantese;
                            break;
                    }    

                }
                previousPart = part;

                index++;
            }
            read = index;
            return result;     
        }

    }

}
