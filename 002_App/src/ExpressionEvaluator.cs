/*
 * Evaluates arithmetic, comparison and logical expressions given as text and returns a double.
 * Evaluate runs three stages in order. FormatEquation lowercases the text, strips whitespace and
 * checks the parenthesis count. ToReversePolish splits the text with NextToken and reorders the
 * tokens in a shunting-yard pass through ProcessToken, ranking them with GetPrecedence and
 * IsRightAssociative. EvaluateReversePolish splits that output again with NextRpnToken and applies
 * each token to a stack of doubles in EvaluateToken. The stages pass one string with no
 * separators, so every emitted token has to start with one of the three marker characters that
 * NextRpnToken splits on.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Calculator Engine
/// </summary>

internal sealed class ExpressionEvaluator
{
    /// <summary>
    /// Evaluate sets this at the start of each call and ApplyAngle reads it; when false, sine,
    /// cosine, tangent and cotangent inputs are scaled from degrees first.
    /// </summary>
    private bool useRadians;   // Radian (useRadians = true) or degree (useRadians = false)

    // Dictionary with supported operators
    private readonly Dictionary<string, string> operators = new Dictionary<string, string>()
    {
        {CacheDecoder.LookupString(1405707072), CacheDecoder.LookupString(1405714446)},    // +
        {CacheDecoder.LookupString(1405707029), CacheDecoder.LookupString(1405714439)},    // -
        {CacheDecoder.LookupString(1405699399), CacheDecoder.LookupString(1405714456)},    // *
        {CacheDecoder.LookupString(1405701933), CacheDecoder.LookupString(1405714449)},    // /
        {CacheDecoder.LookupString(1405714538), CacheDecoder.LookupString(1405714530)},    // ^
        {CacheDecoder.LookupString(1405684098), CacheDecoder.LookupString(1405714555)},    // (
        {CacheDecoder.LookupString(1405694454), CacheDecoder.LookupString(1405714508)},    // )
        {CacheDecoder.LookupString(1405714501), CacheDecoder.LookupString(1405714526)},    // =
        {CacheDecoder.LookupString(1405687123), CacheDecoder.LookupString(1405714512)},    // <
        {CacheDecoder.LookupString(1405716393), CacheDecoder.LookupString(1405716386)},    // <=
        {CacheDecoder.LookupString(1405686955), CacheDecoder.LookupString(1405716404)},    // >
        {CacheDecoder.LookupString(1405716365), CacheDecoder.LookupString(1405716358)},    // >=
        {CacheDecoder.LookupString(1405716376), CacheDecoder.LookupString(1405716368)},    // AND
        {CacheDecoder.LookupString(1405698156), CacheDecoder.LookupString(1405716457)}     // OR
    };

    // Dictionary with functions make sure there are no ',' characters used inside
    private readonly Dictionary<string, string> functions = new Dictionary<string, string>()
    {
        {CacheDecoder.LookupString(1405716450), CacheDecoder.LookupString(1405716469)},    // square root
        {CacheDecoder.LookupString(1405716425), CacheDecoder.LookupString(1405716469)},    // square root
        {CacheDecoder.LookupString(1405716418), CacheDecoder.LookupString(1405716436)},    // sine
        {CacheDecoder.LookupString(1405716271), CacheDecoder.LookupString(1405716257)},    // cosine
        {CacheDecoder.LookupString(1405716276), CacheDecoder.LookupString(1405716237)},    // tangent
        {CacheDecoder.LookupString(1405716231), CacheDecoder.LookupString(1405716249)},    // cotangent
        {CacheDecoder.LookupString(1405716332), CacheDecoder.LookupString(1405716325)},    // hyperbolic sine
        {CacheDecoder.LookupString(1405716351), CacheDecoder.LookupString(1405716336)},    // hyperbolic cosine
        {CacheDecoder.LookupString(1405716298), CacheDecoder.LookupString(1405716291)},    // hyperbolic tangent
        {CacheDecoder.LookupString(1405706754), CacheDecoder.LookupString(1405716309)},    // logarithm
        {CacheDecoder.LookupString(1405716136), CacheDecoder.LookupString(1405716130)},    // exponential
        {CacheDecoder.LookupString(1405716149), CacheDecoder.LookupString(1405716111)}     // absolute value
    };

    // Dictionary with constants
    private readonly Dictionary<string, string> constants = new Dictionary<string, string>()
    {
        {CacheDecoder.LookupString(1405716098), CacheDecoder.LookupString(1405696537) + Math.PI.ToString()},    // PI
        {CacheDecoder.LookupString(1405707219), CacheDecoder.LookupString(1405696537) + Math.E.ToString()},     // E
        {CacheDecoder.LookupString(1405716123), CacheDecoder.LookupString(1405696537) + (200.0 / Math.PI).ToString()}    // Gradians per radian
    };

    // The table of variables
    public Dictionary<string, string> variables = new Dictionary<string, string>();

    /// <summary>
    /// NextToken accepts every character in this string as a decimal point but always writes the
    /// first one into the operand text; double.Parse later reads that text under the current
    /// culture, so the first character has to be the separator that culture expects.
    /// </summary>
    private readonly string decimalSeparators = CacheDecoder.LookupString(1405716204);

    /// <summary>
    /// All tables are filled by field initializers. Keys are source text and values are the codes
    /// placed in the reverse Polish string. Two function names share one code, so they evaluate
    /// identically. Constant values are already operand text, the marker followed by the value's
    /// ToString, for example 200.0 / Math.PI ≈ 63.662, so NextToken returns them unchanged.
    /// Variable values are plain text that gets the marker added at lookup.
    /// </summary>
    public ExpressionEvaluator()
    {
        // Nothing
    }

    // Public calculate function taking equation as input
    public double Evaluate(string equation, bool radians)
    {
        // Kept in a field rather than passed down so that ApplyAngle, deep inside EvaluateToken,
        // can read it; the next call overwrites it.
        useRadians = radians;
        // Every catch clause rethrows with a bare throw, so callers get the original exception and
        // stack trace, whether it is a FormatException, ArgumentException,
        // InvalidOperationException from an empty stack, KeyNotFoundException or
        // DivideByZeroException.
        try
        {
            // Convert the input string to Reverse Polish Notation, then return the evaluation of that string
            return EvaluateReversePolish(ToReversePolish(FormatEquation(equation)));
        }
        catch (DivideByZeroException)
        {
            throw;
        }
        catch (FormatException)
        {
            throw;
        }
        catch (InvalidOperationException)
        {
            throw;
        }
        catch (ArgumentOutOfRangeException)
        {
            throw;
        }
        catch (ArgumentException)
        {
            throw;
        }
        catch (Exception)
        {
            throw;
        }
    }

    // Format the equation string
    private static string FormatEquation(string equation)
    {
        // Empty text throws ArgumentNullException as well, not only null.
        if (string.IsNullOrEmpty(equation))
        {
            throw new ArgumentNullException(CacheDecoder.LookupString(1405716197));
        }

        // 1. Transform all characters to lower case, making all functions and variable names case insensitive
        // 2. Make sure the string is empty of spaces
        // 3. Check if inputstring has the correct amount of ( and )
        StringBuilder builder = new StringBuilder();
        // Each '(' adds one and each ')' subtracts one. Only the final total is tested, not
        // whether it dips below zero partway through.
        int depth = 0;      // Parenthesis count
        for (int i = 0; i < equation.Length; i++)
        {
            char c = equation[i];
            if (c == '(')
            {
                depth += 1;
            }
            else if (c == ')')
            {
                depth -= 1;
            }
            // Whitespace is dropped completely, so digits separated by spaces join into one
            // number: "1 2" becomes "12".
            if (!char.IsWhiteSpace(c))
            {
                // Upper-case letters are lowered with the current culture's rules, so names are
                // looked up in the tables in lower case only.
                if (char.IsUpper(c))
                {
                    builder.Append(char.ToLower(c));
                }
                else
                {
                    builder.Append(c);
                }
            }
        }

        // For example, "(1" ends with depth 1 and is rejected here before any tokenizing.
        if (depth != 0)
        {
            throw new FormatException(CacheDecoder.LookupString(1405716216));
        }

        return builder.ToString();
    }

    // Converting a normal mathematical equation to reverse polish notation
    private string ToReversePolish(string equation)
    {
        // NextToken advances this through ref, and every call consumes at least one character or
        // throws, so the loop always ends.
        int position = 0;

        // Tokens are appended back to back. The stack holds functions, opening parentheses and
        // operators that are still waiting for their operands.
        StringBuilder output = new StringBuilder();                  // Output string
        Stack<string> operatorStack = new Stack<string>();   // Operator and function Stack

        while (position < equation.Length)
        {
            string token = NextToken(equation, ref position);
            output = ProcessToken(token, output, operatorStack);
        }

        // Write everything that is left on the operator Stack to the end of the output string
        while (operatorStack.Count > 0)
        {
            // Only entries starting with the first character of LookupString(1405716000) may be
            // flushed; any other leftover entry makes the whole input a FormatException.
            if (operatorStack.Peek()[0] == CacheDecoder.LookupString(1405716000)[0])
            {
                output.Append(operatorStack.Pop());
            }
            else
            {
                throw new FormatException(CacheDecoder.LookupString(1405716024));
            }
        }

        return output.ToString();
    }

    // Check to see if text is a known operator or function
    private static bool IsKnownPrefix(Dictionary<string, string> table, string text)
    {
        // Returns true when text is the start of any key, including a whole key, compared
        // ordinally. With keys "a" and "ab", both "a" and "ab" pass and "abc" fails, which lets
        // NextToken grow an operator one character at a time.
        foreach(KeyValuePair<string, string> entry in table)
        {
            if (entry.Key.StartsWith(text, StringComparison.Ordinal)) { return true; }
        }
        return false;
    }

    // Text characters includes everything from 'a' to 'z' and '_'
    private bool IsTextCharacter(char c)
    {
        // char.IsLetter accepts any Unicode letter, not only 'a' to 'z'. Digits are excluded, so
        // names cannot contain them.
        if (char.IsLetter(c) || c == '_')
            return true;
        else
            return false;
    }

    // Split text into operator, operand, parenthesis or function
    private string NextToken(string equation, ref int position)
    {
        // Returns one token code and leaves position on the first unread character. It tries
        // operators first, then names, then numbers, so a character that starts an operator key is
        // always read as an operator.
        StringBuilder token = new StringBuilder();    // Output token string
        token.Append(equation[position]);

        if (IsKnownPrefix(this.operators, token.ToString()))
        {
            // Greedy longest match: each pass tests one more character, and on the first failure
            // position steps back so it sits on the token's last character.
            StringBuilder candidate = new StringBuilder(token.ToString());
            position += 1;
            while (position < equation.Length)
            {
                candidate.Append(equation[position]);
                if (!IsKnownPrefix(operators, candidate.ToString()))
                {
                    position -= 1;
                    break;
                }
                else
                {
                    token.Append(equation[position]);
                    position += 1;
                }
            }

            // For a one-character token, position still sits on the token, so position - 1 is the
            // character before it. The token is unary at index 0 or directly after '(': at index 3
            // with equation[2] == '(' it is unary, and after a digit it is binary.
            bool isUnary = (position == 0 || equation[position - 1] == '(');

            // Moves past the token's last character. If the loop ran to the end of the input
            // without stepping back, this lands one beyond Length, which still ends the caller's
            // loop.
            position += 1;     // Make sure the pointer is at the right position

            // Convert infix format to prefix format for + and -
            string text = token.ToString();
            // The two operator texts that have unary forms return a separate unary code, which
            // GetPrecedence ranks at 6 and EvaluateToken applies to a single operand.
            if (text == CacheDecoder.LookupString(1405707072))
            {
                if (isUnary) { return CacheDecoder.LookupString(1405716094); }
                return CacheDecoder.LookupString(1405714446);
            }
            else if (text == CacheDecoder.LookupString(1405707029))
            {
                if (isUnary) { return CacheDecoder.LookupString(1405716081); }
                return CacheDecoder.LookupString(1405714439);
            }
            else
            {
                // A run that is a prefix of some key but not itself a key throws
                // KeyNotFoundException here.
                return operators[token.ToString()];
            }
        }

        // Entered on a letter or underscore, or on a single character that is itself a name in one
        // of the tables.
        if (IsTextCharacter(token[0]) || functions.ContainsKey(token.ToString()) || constants.ContainsKey(token.ToString()) || variables.ContainsKey(token.ToString()))
        {
            position += 1;
            // The name extends only over letters and underscores, so "ab2" is read as "ab" and the
            // 2 starts the next token.
            while (position < equation.Length && IsTextCharacter(equation[position]))
            {
                token.Append(equation[position]);
                position += 1;
            }

            // Tables are searched in the order functions, constants, variables, so a variable
            // named like a function or constant is never reached. A variable's text is parsed
            // later by double.Parse, so it must parse and must not contain a marker character, or
            // NextRpnToken would split it.
            if (functions.ContainsKey(token.ToString()))
                return functions[token.ToString()];
            else if (constants.ContainsKey(token.ToString()))
                return constants[token.ToString()];
            else if (variables.ContainsKey(token.ToString()))
                return CacheDecoder.LookupString(1405696537) + variables[token.ToString()].ToString();
            else
                throw new ArgumentException(CacheDecoder.LookupString(1405716036));
        }
        else if (char.IsDigit(token[0]) || decimalSeparators.Contains(token[0]))
        {
            // A number starting with a digit reads its whole integer part here.
            if (char.IsDigit(token[0]))
            {
                position += 1;
                while (position < equation.Length && char.IsDigit(equation[position]))
                {
                    token.Append(equation[position]);
                    position += 1;
                }
            }
            else
            {
                // A number starting with a separator drops that character but leaves position on
                // it, so the block below handles it: "<sep>5" becomes the first separator followed
                // by "5".
                token.Clear();
            }

            // Any accepted separator is written as decimalSeparators[0]. Only one is consumed, so
            // a second separator starts a new operand, which leaves an extra value at the end and
            // makes EvaluateReversePolish throw.
            if (position < equation.Length && decimalSeparators.Contains(equation[position]))
            {
                token.Append(decimalSeparators[0]);
                position += 1;
                while (position < equation.Length && char.IsDigit(equation[position]))
                {
                    token.Append(equation[position]);
                    position += 1;
                }
            }

            // An 'e' after the mantissa counts as an exponent only when a digit, or a sign
            // followed by a digit, comes next. Otherwise the 'e' is left for the next token, which
            // reads it as a name. Lowercasing upstream makes 'E' behave the same.
            if (position + 1 < equation.Length && equation[position] == 'e')
            {
                if (char.IsDigit(equation[position + 1]) || (position + 2 < equation.Length && (equation[position + 1] == '+' || equation[position + 1] == '-') && char.IsDigit(equation[position + 2])))
                {
                    token.Append(equation[position++]);
                    if (equation[position] == '+' || equation[position] == '-')
                    {
                        token.Append(equation[position++]);
                    }

                    while (position < equation.Length && char.IsDigit(equation[position]))
                    {
                        token.Append(equation[position++]);
                    }

                    // Converts the whole text to a double and back, so "2e3" is emitted as the
                    // operand text of 2000.
                    return CacheDecoder.LookupString(1405696537) + Convert.ToDouble(token.ToString()).ToString();
                }
            }

            // A plain number is emitted as typed: digits plus at most one normalized separator.
            return CacheDecoder.LookupString(1405696537) + token.ToString();
        }
        else
        {
            // Reached by any character that starts no operator, name or number.
            throw new ArgumentException(CacheDecoder.LookupString(1405716048));
        }
    }

    // Token stack
    private StringBuilder ProcessToken(string token, StringBuilder output, Stack<string> operatorStack)
    {
        // One shunting-yard step, chosen by the token's first character. Operands go straight to
        // the output. Function codes wait on the stack until their closing parenthesis.
        if (token[0] == CacheDecoder.LookupString(1405696537)[0])                 // Number or variable
        {
            output.Append(token);
        }
        else if (token[0] == CacheDecoder.LookupString(1405697730)[0])       // Function
        {
            operatorStack.Push(token);
        }
        else if (token == CacheDecoder.LookupString(1405714555))         // Start parenthesis
        {
            operatorStack.Push(token);
        }
        else if (token == CacheDecoder.LookupString(1405714508))         // End parenthesis
        {
            string top;
            // Pops everything down to the matching opening parenthesis, which is discarded. If no
            // opening parenthesis is left, Pop on the empty stack throws
            // InvalidOperationException.
            while ((top = operatorStack.Pop()) != CacheDecoder.LookupString(1405714555))
            {
                output.Append(top);
            }

            // A function directly beneath that parenthesis takes the whole group as its argument,
            // so it is emitted right after the group's contents.
            if (operatorStack.Count > 0 && operatorStack.Peek()[0] == CacheDecoder.LookupString(1405697730)[0])
            {
                output.Append(operatorStack.Pop());
            }
        }
        else                                    // '+', '-', '*', '/', '^', '=', '>', '<'
        {
            // Operators that rank higher, or equal when the new one is left-associative, are
            // emitted before the new one is pushed. The opening parenthesis ranks -1 and stops the
            // popping. Two rank-2 operators in a row: 2 <= 2 pops the first, so they apply left to
            // right.
            while (operatorStack.Count > 0 && ShouldPopBefore(token, operatorStack.Peek()))
            {
                output.Append(operatorStack.Pop());
            }

            operatorStack.Push(token);
        }
        return output;
    }

    // Cheching if token2 has more or the same precedence as token1
    private static bool ShouldPopBefore(string token, string top)
    {
        // Example: the right-associative rank-8 operator arriving onto another of itself gives 8 <
        // 8, which is false, so the earlier one stays and the later one applies first, grouping
        // from the right. Arriving onto a unary form (6) also does not pop, so a leading sign
        // applies after the power.
        if (!IsRightAssociative(token))
            return GetPrecedence(token) <= GetPrecedence(top);
        else
            return GetPrecedence(token) < GetPrecedence(top);
    }

    // Is right-associative operator
    private static bool IsRightAssociative(string token)
    {
        // Only the code from LookupString(1405714530) is right-associative; every other code pops
        // on equal rank.
        if (token == CacheDecoder.LookupString(1405714530))
            return true;
        else
            return false;
    }

    // Setting operator and function precendeces
    private static int GetPrecedence(string token)
    {
        // From loosest to tightest binding: -1 for the opening parenthesis, 0 for the logical
        // pair, 1 for comparisons, 2 for addition and subtraction, 4 for multiplication and
        // division, 6 for unary forms, 8 for power and square root, and 10 for the other
        // functions. An unknown code throws ArgumentException.
        if (token == CacheDecoder.LookupString(1405714555))
            return -1;
        else if (token == CacheDecoder.LookupString(1405714446) || token == CacheDecoder.LookupString(1405714439))
            return 2;
        else if (token == CacheDecoder.LookupString(1405716094) || token == CacheDecoder.LookupString(1405716081))
            return 6;
        else if (token == CacheDecoder.LookupString(1405714456) || token == CacheDecoder.LookupString(1405714449))
            return 4;
        else if (token == CacheDecoder.LookupString(1405714530) || token == CacheDecoder.LookupString(1405716469))
            return 8;
        else if (token == CacheDecoder.LookupString(1405716436) || token == CacheDecoder.LookupString(1405716257)
            || token == CacheDecoder.LookupString(1405716237) || token == CacheDecoder.LookupString(1405716249)
            || token == CacheDecoder.LookupString(1405716325) || token == CacheDecoder.LookupString(1405716336)
            || token == CacheDecoder.LookupString(1405716291) || token == CacheDecoder.LookupString(1405716309)
            || token == CacheDecoder.LookupString(1405715890) || token == CacheDecoder.LookupString(1405716130)
            || token == CacheDecoder.LookupString(1405716111))
            return 10;
        else if (token == CacheDecoder.LookupString(1405714526)
            || token == CacheDecoder.LookupString(1405714512) || token == CacheDecoder.LookupString(1405716386)
            || token == CacheDecoder.LookupString(1405716404) || token == CacheDecoder.LookupString(1405716358))
            return 1;
        else if (token == CacheDecoder.LookupString(1405716368) || token == CacheDecoder.LookupString(1405716457))
            return 0;
        else
            throw new ArgumentException(CacheDecoder.LookupString(1405715844));
    }

    // Calulate the equation using Reverse Polish Notation
    private double EvaluateReversePolish(string expression)     // If input is Reverse Polish Notation
    {
        // Operands are pushed. Each operator pops its operands and pushes its result, so a
        // well-formed string leaves exactly one value.
        int position = 0;
        Stack<double> values = new Stack<double>();

        while (position < expression.Length)
        {
            string token = NextRpnToken(expression, ref position);
            values = EvaluateToken(values, token);
        }

        // A leftover value means there were more operands than operators, for example two adjacent
        // numbers. An empty stack makes the Pop below throw InvalidOperationException.
        if (values.Count > 1) { throw new ArgumentException(CacheDecoder.LookupString(1405715859)); }
        return values.Pop();
    }

    // Token generator
    private static string NextRpnToken(string expression, ref int position)
    {
        // The first character is taken unconditionally because it is this token's own marker.
        // Reading stops at the next marker character, so a token body must contain none of them.
        StringBuilder token = new StringBuilder();

        token.Append(expression[position++]);

        while (position < expression.Length && expression[position] != CacheDecoder.LookupString(1405696537)[0] && expression[position] != CacheDecoder.LookupString(1405716000)[0] && expression[position] != CacheDecoder.LookupString(1405697730)[0])
        {
            token.Append(expression[position++]);
        }

        return token.ToString();
    }

    // Calculating each token
    private Stack<double> EvaluateToken(Stack<double> values, string token)
    {
        if (token[0] == CacheDecoder.LookupString(1405696537)[0])                     // Number or variable
        {
            // Drops the marker and parses the rest with double.Parse under the current culture,
            // matching the ToString calls that produced constant and exponent text.
            values.Push(double.Parse(token.Remove(0, 1)));
        }
        else
        {
            // Functions and unary signs take one operand; if none is left, Pop throws
            // InvalidOperationException.
            if (GetArity(token) == 1)                        // The operator is a Unary function
            {
                double operand = values.Pop();
                // Sine, cosine, tangent and cotangent go through ApplyAngle for degree handling,
                // while the hyperbolic functions, logarithm and exponential use the value as is.
                // Cotangent is 1.0 divided by the tangent, so a zero tangent gives infinity rather
                // than an exception.
                if (token == CacheDecoder.LookupString(1405716094))
                    values.Push(operand);
                else if (token == CacheDecoder.LookupString(1405716081))
                    values.Push(-operand);
                else if (token == CacheDecoder.LookupString(1405716469))
                    values.Push(Math.Sqrt(operand));
                else if (token == CacheDecoder.LookupString(1405716436))
                    values.Push(this.ApplyAngle((double angle) => Math.Sin(angle), operand));
                else if (token == CacheDecoder.LookupString(1405716257))
                    values.Push(this.ApplyAngle((double angle) => Math.Cos(angle), operand));
                else if (token == CacheDecoder.LookupString(1405716237))
                    values.Push(this.ApplyAngle((double angle) => Math.Tan(angle), operand));
                else if (token == CacheDecoder.LookupString(1405716249))
                    values.Push(1.0 / this.ApplyAngle((double angle) => Math.Tan(angle), operand));
                else if (token == CacheDecoder.LookupString(1405716325))
                    values.Push(Math.Sinh(operand));
                else if (token == CacheDecoder.LookupString(1405716336))
                    values.Push(Math.Cosh(operand));
                else if (token == CacheDecoder.LookupString(1405716291))
                    values.Push(Math.Tanh(operand));
                else if (token == CacheDecoder.LookupString(1405715890))
                    values.Push(Math.Log(operand));
                else if (token == CacheDecoder.LookupString(1405716130))
                    values.Push(Math.Exp(operand));
                else if (token == CacheDecoder.LookupString(1405716111))
                    values.Push(Math.Abs(operand));
                else
                    throw new ArgumentException(CacheDecoder.LookupString(1405715844));
            }
            else if (GetArity(token) == 2)                   // The operator is an Binary operator
            {
                // All the operators are accounted for
                double right = values.Pop();
                // The right operand is popped first because it was pushed last; swapping the two
                // Pops would reverse subtraction, division, power and the comparisons.
                double left = values.Pop();
                // Comparisons push 1 for true and 0 for false. The logical pair treats 0 as false
                // and any other value, NaN included, as true: one gives 1 only when both operands
                // are non-zero, the other gives 0 only when both are zero. The two-operand
                // logarithm is Math.Log(right, left), so 2 then 8 gives 3.
                if (token == CacheDecoder.LookupString(1405714446))
                    values.Push(left + right);
                else if (token == CacheDecoder.LookupString(1405714439))
                    values.Push(left - right);
                else if (token == CacheDecoder.LookupString(1405714456))
                    values.Push(left * right);
                else if (token == CacheDecoder.LookupString(1405714449))
                {
                    // Only this division checks for zero, and only for an exact 0. Other
                    // operations follow IEEE rules, so Math.Sqrt of a negative number gives NaN.
                    if (right == 0)
                    {
                        throw new DivideByZeroException(CacheDecoder.LookupString(1405715960));
                    }
                    values.Push(left / right);
                }
                else if (token == CacheDecoder.LookupString(1405714530))
                    values.Push(Math.Pow(left, right));
                else if (token == CacheDecoder.LookupString(1405714526))
                    values.Push((left == right) ? 1 : 0);
                else if (token == CacheDecoder.LookupString(1405714512))
                    values.Push((left < right) ? 1 : 0);
                else if (token == CacheDecoder.LookupString(1405716386))
                    values.Push((left <= right) ? 1 : 0);
                else if (token == CacheDecoder.LookupString(1405716404))
                    values.Push((left > right) ? 1 : 0);
                else if (token == CacheDecoder.LookupString(1405716358))
                    values.Push((left >= right) ? 1 : 0);
                else if (token == CacheDecoder.LookupString(1405716368))
                    values.Push((left == 0 || right == 0) ? 0 : 1);
                else if (token == CacheDecoder.LookupString(1405716457))
                    values.Push((left == 0 && right == 0) ? 0 : 1);
                else if (token == CacheDecoder.LookupString(1405716309))
                    values.Push(Math.Log(right, left));
                else
                    throw new ArgumentException(CacheDecoder.LookupString(1405715844));
            }
        }
        // Returns the same stack instance the caller passed in, now updated.
        return values;
    }

    // Calculate trigonometric functions
    private double ApplyAngle(Func<double, double> function, double angle)
    {
        // Example: 90 degrees becomes 90 * π / 180 ≈ 1.5708 radians, whose sine is 1.
        if (!this.useRadians)          // Convert the degree to a radian
        {
            angle = angle * Math.PI / 180;
        }
        return function(angle);
    }

    // Check if it is a unary-function or binary-function, return 1 if unary, 2 if binary
    private static int GetArity(string token)
    {
        // Every code that EvaluateToken handles has to appear in one of these lists; an unlisted
        // code throws ArgumentException before its case is reached.
        if (token == CacheDecoder.LookupString(1405716094) || token == CacheDecoder.LookupString(1405716081)
            || token == CacheDecoder.LookupString(1405716469) || token == CacheDecoder.LookupString(1405716237)
            || token == CacheDecoder.LookupString(1405716325) || token == CacheDecoder.LookupString(1405716336)
            || token == CacheDecoder.LookupString(1405716291) || token == CacheDecoder.LookupString(1405715890)
            || token == CacheDecoder.LookupString(1405716249) || token == CacheDecoder.LookupString(1405716436)
            || token == CacheDecoder.LookupString(1405716257) || token == CacheDecoder.LookupString(1405716130)
            || token == CacheDecoder.LookupString(1405716111))
            return 1;
        else if (token == CacheDecoder.LookupString(1405714446) || token == CacheDecoder.LookupString(1405714439)
            || token == CacheDecoder.LookupString(1405714456) || token == CacheDecoder.LookupString(1405714449)
            || token == CacheDecoder.LookupString(1405714530) || token == CacheDecoder.LookupString(1405716309)
            || token == CacheDecoder.LookupString(1405714526) || token == CacheDecoder.LookupString(1405714512)
            || token == CacheDecoder.LookupString(1405716386) || token == CacheDecoder.LookupString(1405716404)
            || token == CacheDecoder.LookupString(1405716358) || token == CacheDecoder.LookupString(1405716368)
            || token == CacheDecoder.LookupString(1405716457))
            return 2;
        else
            throw new ArgumentException(CacheDecoder.LookupString(1405715844));
    }
}
