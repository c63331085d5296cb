using System;

namespace Brainimals.GamePlay
{
    class Calculator
    {
        /// <summary>
        /// Where the last call of value stopped in its text: at the ')' that closes the bracket it
        /// was called for, or at the '#'.
        /// </summary>
        int stop;

        /// <summary>
        /// The '#' marks the end of the input and forces the last pending number and operator to be
        /// applied.
        /// </summary>
        public double TextValue(String text)
        {
            // Evaluates with a right-recursive split. Anything after + or - is evaluated as a
            // whole, its first term negated after a -, so "8-2+1" gives 8+(-2+1)=7.
            return value(text + "#", false);
            
        }
        private double stringVal(String text)
        {
            // An empty number, such as a leading operator, counts as zero.
            if (text == "")
            {
                return 0;
            } else
            {
                return Convert.ToDouble(text);
            }
        }
        private double value(String text, Boolean negate)
        {
            calcPart currentPart = calcPart.NoPart;
            calcPart savedPart = calcPart.NoPart;
            calcPart previousPart = calcPart.NoPart;

            String saveText = "";
            Double answer = 0;
            char currentSlot = ' ';
            Boolean CalcOver = false;
            int runner = 0;

            // Characters outside the switch keep the previous currentPart, so a space after a
            // digit is treated as another digit.
            while (runner < text.Length && !CalcOver)
            {
                currentSlot=text[runner];

                switch (currentSlot)
                {
                    case '0': currentPart = calcPart.Number; break;
                    case '1': currentPart = calcPart.Number; break;
                    case '2': currentPart = calcPart.Number; break;
                    case '3': currentPart = calcPart.Number; break;
                    case '4': currentPart = calcPart.Number; break;
                    case '5': currentPart = calcPart.Number; break;
                    case '6': currentPart = calcPart.Number; break;
                    case '7': currentPart = calcPart.Number; break;
                    case '8': currentPart = calcPart.Number; break;
                    case '9': currentPart = calcPart.Number; break;
                    case '+': currentPart = calcPart.Add; break;
                    case '-': currentPart = calcPart.Sub; break;
                    case '*': currentPart = calcPart.Multi; break;
                    case '/': currentPart = calcPart.Div; break;
                    case '(': currentPart = calcPart.LParentese; break;
                    case ')': currentPart = calcPart.RParantese; break;
                    case '#': currentPart = calcPart.EndLine; break;
                }

                if (currentPart==calcPart.Number)
                {
                    saveText += Convert.ToString(currentSlot);
                } else
                {
                    //It is a calculating sign
                    if (currentPart != calcPart.NoPart)
                    {
                        if (savedPart!=calcPart.NoPart && saveText!="")
                        {
                            switch (savedPart)
                            {
                                case calcPart.Multi:
                                    // Multiplication and division are applied when the next
                                    // operator arrives, once the right-hand operand has been
                                    // collected.
                                    answer *= stringVal(saveText);
                                    saveText = "";
                                    break;
                                case calcPart.Div:
                                    answer /= Convert.ToDouble(saveText);
                                    saveText = "";
                                    break;
                                case calcPart.RParantese:
                                    answer *= stringVal(saveText);
                                    saveText = "";
                                    break;
                            }
                        } else
                        {
                            if (saveText!="")
                            {
                                // Only the first number reaches this branch; it becomes the
                                // running answer, negated when the text follows a -.
                                answer = negate ? -Convert.ToDouble(saveText) : Convert.ToDouble(saveText);
                                saveText = "";
                            }
                        }

                        switch (currentPart)
                        {
                            case calcPart.Add:
                            case calcPart.Sub:
                            case calcPart.LParentese:
                                double restValue;
                                String restText = text;


                                // The part after the operator is passed to the recursive call. An
                                // operator in the last position makes the right-hand side evaluate
                                // as 0.
                                if (runner <(text.Length-1))
                                {
                                    restText=text.Remove(0, runner + 1);
                                } else
                                {
                                    if (runner+1 >=text.Length)
                                    {
                                        restText = "0";
                                    }
                                }
                                    
                                restValue=value(restText, currentPart == calcPart.Sub);
                                stop += runner + 1;
   
                                // The recursion has used the rest of the text up to the ')' that
                                // closes this level, or the end, so after + or - this level stops
                                // after combining its answer; after '(' it goes on past the ')'.
                                CalcOver = currentPart != calcPart.LParentese;
                                switch (currentPart)
                                {
                                    case calcPart.Add:
                                        answer += restValue;
                                        break;
                                    case calcPart.Sub:
                                        // The recursion has negated its first term.
                                        answer += restValue;
                                        break;
                                    case calcPart.LParentese:

                                        // The character just before '(' chooses how the bracketed
                                        // value is combined; a '*', a digit or a ')' before it
                                        // means multiplication, and with nothing before it the
                                        // bracket is the first number.
                                        switch(previousPart)
                                        {
                                            case calcPart.Add:
                                                answer += restValue;
                                                break;
                                            case calcPart.Sub:
                                                answer -= restValue;
                                                break;
                                            case calcPart.Div:
                                                if (restValue==0)
                                                {
                                                    // Dividing by a zero bracket value becomes dividing
                                                    // by 0.01 instead of giving infinity.
                                                    restValue = 0.01;
                                                }
                                                answer /= restValue;
                                                break;
                                            case calcPart.NoPart:
                                                answer = negate ? -restValue : restValue;
                                                break;
                                            default:
                                                answer *= restValue;
                                                break;
                                        }
                                        // Goes on after the ')', where a number multiplies the
                                        // bracket.
                                        runner = stop;
                                        currentPart = calcPart.RParantese;
                                        savedPart = currentPart;

                                        break;
                                }
                                break;
                            default:
                                if (currentSlot == ')' || currentSlot == '#')
                                {
                                    // A ')' closes the bracket this text was opened for.
                                    stop = runner;
                                    CalcOver = true;
                                }
                                savedPart = currentPart;
                                break;
                        }

                    } //end not No part
                }// end not number

                previousPart = currentPart;
                runner++;
            } //end while

            return answer;
        }
    }
}
