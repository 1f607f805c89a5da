/*
 * Turns an expression string into a list of Token objects by feeding each character to an NDFA
 * that CreateFSM builds over TokenizerStates. Characters collect in a buffer. When the machine
 * changes state, except between a string literal and its escape state, the buffer is classified by
 * the state just left, emitted and cleared. A '$' appended to the input lets a final identifier,
 * number or closing bracket flush on its move to End, and reaching End resets the machine so
 * scanning continues from Initial. Identifiers other than true and false take their type from
 * Variables, and a character with no transition raises an exception.
 */
using System;
using System.Collections.Generic;

namespace ExpressionParser
{
    /// <summary>
    /// Converts the expression string into tokens
    /// </summary>
    public static class Tokenizer
    {
        /// <summary>
        /// Example, with x a known variable: "x &gt;= 10" yields the type Variables gives for "x",
        /// a BinaryOperator "&gt;=" and a NumericLiteral "10". The space after x emits x, the space
        /// after "=" emits "&gt;=", and the appended '$' emits "10".
        /// </summary>
        public static List<Token> Tokenize(string expression)
        {
            // Sentinel character; the move into End on it flushes the last pending token.
            expression += '$';
            List<Token> tokens = new List<Token>();
            // token holds the text of the token in progress; tokenType is set in every emitting
            // case before it is used.
            string token = ""; TokenTypes tokenType = TokenTypes.Unknown;

            // A new machine is built on each call, so separate calls share no state.
            var stateTable = CreateFSM();         

            for (int i = 0; i < expression.Length; i++)
            {
                // False means no entry matched from the current state; the machine is then in
                // Error.
                bool isValidCharacter = stateTable.ProcessCharacter(expression[i]);

                if (!isValidCharacter)
                {
                    // The position is 1-based and can point at the appended '$': "1+" fails at
                    // character 3 because the Operator state has no transition on '$'.
                    throw new Exception("Unable to parse the expression after character no '" + (i + 1) + "'");        
                }
                
                // Only a change of state ends a token; a character that keeps the state, like the
                // second digit of "10", just joins the buffer below.
                if (stateTable.StateTransitioned)
                {
                    // If it is a string literal, don't do anything and continue to collect the string till we come accross a double quote
                    if (stateTable.PreviousState == TokenizerStates.StringLiteral && stateTable.CurrentState == TokenizerStates.StringLiteralES
                        || (stateTable.PreviousState == TokenizerStates.StringLiteralES && stateTable.CurrentState == TokenizerStates.StringLiteral))
                    {
                    }
                    else
                    {
                        // If it is not a string literal, trim away the white spaces
                        if (stateTable.PreviousState != TokenizerStates.StringLiteral && stateTable.PreviousState != TokenizerStates.StringLiteralES)
                        {
                            // Whitespace is dropped from every non-string token, which is why
                            // whitespace runs merge into the following token without changing it.
                            token = token.Trim();
                        }

                        // Copy the closing character of a token that ends the expression part
                        if (stateTable.CurrentState == TokenizerStates.End && expression[i] != '$')
                        {
                            // The only move into End on a character other than '$' is a string
                            // literal's closing quote. It must be added here because the append at
                            // the bottom of the loop is skipped once the state is End.
                            token += expression[i];
                        }

                        // Determine token type
                        switch (stateTable.PreviousState)
                        {
                            // The buffer belongs to the state just left; the character that caused
                            // the change is not in it yet.
                            case TokenizerStates.Identifier:
                                // Case-insensitive: "TRUE" becomes a BooleanLiteral with the text
                                // "true".
                                if (token.ToLower() == "true" || token.ToLower() == "false")
                                {
                                    token = token.ToLower();
                                    tokenType = TokenTypes.BooleanLiteral;
                                }
                                else
                                {
                                    // Any other name takes its token type from Variables; a result
                                    // of TokenTypes.Identifier is treated as an unknown name and
                                    // stops tokenizing.
                                    tokenType = Variables.GetVariableType(token);

                                    if (tokenType == TokenTypes.Identifier)
                                    {
                                        throw new Exception("Unknown variable '" + token + "'");
                                    }
                                }

                                break;

                            case TokenizerStates.NumericLiteral:
                                tokenType = TokenTypes.NumericLiteral;
                                break;

                            case TokenizerStates.Operator:
                                // Adjacent operator characters form one token, so "1+-2" gives
                                // "+-" and GetOperatorLength throws; a lone "!" becomes a
                                // UnaryOperator.
                                tokenType = (GetOperatorLength(token) == OperatorLengths.Binary) ? TokenTypes.BinaryOperator : TokenTypes.UnaryOperator;
                                break;

                            // In either of the cases of String Literal, replace the special cases or remove extraneous double quotes
                            case TokenizerStates.StringLiteralES: 
                            case TokenizerStates.StringLiteral:
                                tokenType = TokenTypes.StringLiteral;
                                break;

                            case TokenizerStates.OpeningBracket: 
                                tokenType = TokenTypes.OpeningBracket;
                                break;

                            case TokenizerStates.ClosingBracket: 
                                tokenType = TokenTypes.ClosingBracket;
                                break;

                            // Whitespace emits no token; the character is carried forward so the
                            // next state sees a non-empty token, and the leading whitespace is
                            // stripped later.
                            case TokenizerStates.WhiteSpace:
                                // Appending is for the case that a white space comes after an operator maintaining the length of the operator
                                token += expression[i];
                                continue;

                            // Leaving Initial means nothing is pending. The character starts the
                            // buffer here, and continue skips the append at the bottom of the loop
                            // so the character is not added twice.
                            case TokenizerStates.Initial:
                                token += expression[i];
                                continue;

                            default: throw new Exception("Invalid character : " + expression[i]);
                                
                        }

                        if (tokenType == TokenTypes.StringLiteral)
                        {
                            // Drops the surrounding quotes and undoes the escapes \", \' and \\;
                            // the literal "a\"b" becomes the text a"b.
                            token = token.Substring(1, token.Length - 2);
                            token = token.Replace("\\\"", "\"");
                            token = token.Replace("\\'", "'");
                            token = token.Replace("\\\\", "\\");
                        }

                        // A bracket buffer holds a run of the same bracket, so "((" emits two "("
                        // tokens, one per character.
                        if (tokenType == TokenTypes.OpeningBracket)
                        {
                            for (int j = 0; j < token.Length; j++)
                            {
                                tokens.Add(new Token(tokenType, "("));
                            }
                        }
                        else if (tokenType == TokenTypes.ClosingBracket)
                        {
                            for (int j = 0; j < token.Length; j++)
                            {
                                tokens.Add(new Token(tokenType, ")"));
                            }
                        }
                        else
                        {
                            // Every other token keeps its buffer text, already trimmed unless it
                            // was a string.
                            tokens.Add(new Token(tokenType, token));
                        }
                        
                        token = "";
                    }
                }

                // End is never carried forward. Reset returns the machine to Initial, so the next
                // character, such as one after a closing quote, is read with the Initial
                // transitions.
                if (stateTable.CurrentState != TokenizerStates.End)
                {
                    token += expression[i];
                }
                else
                {
                    stateTable.Reset();
                }
            }

            // Example: input that opens a quote and never closes it takes the appended '$' as
            // string content, so the loop ends in StringLiteral and this throws.
            if (stateTable.CurrentState == TokenizerStates.StringLiteral || stateTable.CurrentState == TokenizerStates.StringLiteralES)
            {
                throw new Exception("Unterminated string constant.");
            }

            return tokens;
        }

        /// <summary>
        /// Only "!" is unary; any text not listed, such as "&amp;", "=&gt;" or "+-", throws.
        /// </summary>
        private static OperatorLengths GetOperatorLength(string operatorText)
        {
            OperatorLengths result = OperatorLengths.Binary;

            switch (operatorText)
            {
                case "+":
                case "-":
                case "*":
                case "/":
                case "%":
                case ">=":
                case "<=":
                case ">":
                case "<":
                case "!=":
                case "=":
                case "^":
                case "=^":
                case "!=^":
                case "&&":
                case "||": result = OperatorLengths.Binary;
                    break;
                case "!": result = OperatorLengths.Unary;
                    break;
                default: throw new Exception("Invalid operator");
            }

            return result;
        }

        /// <summary>
        /// Entries are grouped by source state. ProcessCharacter takes the first matching entry, so
        /// where a character fits two patterns from one state, the earlier entry decides. Operator,
        /// OpeningBracket and StringLiteralES have no '$' entry, so an expression ending in one of
        /// them fails on the sentinel.
        /// </summary>
        private static NDFA<TokenizerStates> CreateFSM()
        {
            NDFA<TokenizerStates> stateTable = new NDFA<TokenizerStates>();

            stateTable.AllStates.AddRange(new TokenizerStates[] { 
                TokenizerStates.Initial,
                TokenizerStates.StringLiteral,
                TokenizerStates.StringLiteralES,
                TokenizerStates.NumericLiteral,
                TokenizerStates.Operator,
                TokenizerStates.WhiteSpace,
                TokenizerStates.Identifier,
                TokenizerStates.Error,
                TokenizerStates.End}
            );

            stateTable.InitialState = TokenizerStates.Initial;            
            stateTable.ErrorState = TokenizerStates.Error;
            stateTable.AcceptStates.Add(TokenizerStates.End);

            var t = stateTable.TransitionTable;
            // '!' is not in this class, so it can start an operator only from Initial, WhiteSpace
            // or OpeningBracket. '=' and '^' are in the class, which lets "!=" and "!=^" continue
            // as one operator.
            var operatorCharacters = @"[%&\*\+-/<=>\|^]";

            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Initial, @"[0-9]"), TokenizerStates.NumericLiteral);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Initial, @"[A-Za-z]"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Initial, @"_"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Initial, operatorCharacters), TokenizerStates.Operator);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Initial, @"!"), TokenizerStates.Operator);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Initial, @"\("), TokenizerStates.OpeningBracket);
            // A leading ')' moves to Error, and the next character, at least the appended '$',
            // then raises the parse exception.
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Initial, @"\)"), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Initial, "\""), TokenizerStates.StringLiteral);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Initial, @"\s"), TokenizerStates.WhiteSpace);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Initial, @"\$"), TokenizerStates.End);

            // The closing quote goes straight to End; the quote itself is appended by the End
            // check in Tokenize.
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.StringLiteral, "\""), TokenizerStates.End);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.StringLiteral, @"\\"), TokenizerStates.StringLiteralES);
            // Any character except a double quote stays in the string; backslash is caught by the
            // escape entry added before this one.
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.StringLiteral, "[^\"]"), TokenizerStates.StringLiteral);

            // After a backslash, only a backslash, a double quote or an apostrophe is accepted;
            // any other character has no entry and stops tokenizing.
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.StringLiteralES, "[\\\\\"']"), TokenizerStates.StringLiteral);

            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.NumericLiteral, @"[0-9]"), TokenizerStates.NumericLiteral);
            // Letters, '_', '!', '(' and '"' right after digits are errors, so "12abc" fails.
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.NumericLiteral, @"[A-Za-z]"), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.NumericLiteral, @"_"), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.NumericLiteral, operatorCharacters), TokenizerStates.Operator);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.NumericLiteral, @"!"), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.NumericLiteral, @"\("), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.NumericLiteral, @"\)"), TokenizerStates.ClosingBracket);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.NumericLiteral, "\""), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.NumericLiteral, @"\s"), TokenizerStates.WhiteSpace);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.NumericLiteral, @"\$"), TokenizerStates.End);

            // Digits may follow the first character, so "x1" stays one identifier.
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Identifier, @"[0-9]"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Identifier, @"[A-Za-z]"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Identifier, @"_"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Identifier, operatorCharacters), TokenizerStates.Operator);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Identifier, @"!"), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Identifier, @"\("), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Identifier, @"\)"), TokenizerStates.ClosingBracket);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Identifier, "\""), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Identifier, @"\s"), TokenizerStates.WhiteSpace);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Identifier, @"\$"), TokenizerStates.End);

            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Operator, @"[0-9]"), TokenizerStates.NumericLiteral);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Operator, @"[A-Za-z]"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Operator, @"_"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Operator, operatorCharacters), TokenizerStates.Operator);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Operator, @"!"), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Operator, @"\("), TokenizerStates.OpeningBracket);
            // After an operator, ')' is an error, while '(' and '"' start a new token.
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Operator, @"\)"), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Operator, "\""), TokenizerStates.StringLiteral);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.Operator, @"\s"), TokenizerStates.WhiteSpace);

            // Whitespace can be followed by the start of any token, including '!' and ')'.
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.WhiteSpace, @"[0-9]"), TokenizerStates.NumericLiteral);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.WhiteSpace, @"[A-Za-z]"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.WhiteSpace, @"_"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.WhiteSpace, operatorCharacters), TokenizerStates.Operator);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.WhiteSpace, @"!"), TokenizerStates.Operator);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.WhiteSpace, @"\("), TokenizerStates.OpeningBracket);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.WhiteSpace, @"\)"), TokenizerStates.ClosingBracket);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.WhiteSpace, "\""), TokenizerStates.StringLiteral);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.WhiteSpace, @"\s"), TokenizerStates.WhiteSpace);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.WhiteSpace, @"\$"), TokenizerStates.End);

            // After '(', operator characters are errors, so "(-1" fails; '!' is allowed and starts
            // a unary operator.
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.OpeningBracket, @"[0-9]"), TokenizerStates.NumericLiteral);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.OpeningBracket, @"[A-Za-z]"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.OpeningBracket, @"_"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.OpeningBracket, operatorCharacters), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.OpeningBracket, @"!"), TokenizerStates.Operator);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.OpeningBracket, @"\("), TokenizerStates.OpeningBracket);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.OpeningBracket, @"\)"), TokenizerStates.ClosingBracket);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.OpeningBracket, "\""), TokenizerStates.StringLiteral);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.OpeningBracket, @"\s"), TokenizerStates.WhiteSpace);

            // After ')', the next token may be an operator, another bracket or an operand; '!' is
            // an error.
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.ClosingBracket, @"[0-9]"), TokenizerStates.NumericLiteral);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.ClosingBracket, @"[A-Za-z]"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.ClosingBracket, @"_"), TokenizerStates.Identifier);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.ClosingBracket, operatorCharacters), TokenizerStates.Operator);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.ClosingBracket, @"!"), TokenizerStates.Error);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.ClosingBracket, @"\("), TokenizerStates.OpeningBracket);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.ClosingBracket, @"\)"), TokenizerStates.ClosingBracket);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.ClosingBracket, "\""), TokenizerStates.StringLiteral);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.ClosingBracket, @"\s"), TokenizerStates.WhiteSpace);
            t.Add(new NDFA<TokenizerStates>.TRec<TokenizerStates>(TokenizerStates.ClosingBracket, @"\$"), TokenizerStates.End);

            return stateTable;
        }

        public static void Tokenize(string expression, TokenizerStates currentState, int currentCharIndex, ref string currentToken, ref TokenTypes currentTokenType, List<Token> tokens)
        {
            char currentChar = expression[currentCharIndex];

            switch (currentState)
            {
                case TokenizerStates.Initial:
                    if (Char.IsDigit(currentChar))
                    {
                        currentTokenType = TokenTypes.NumericLiteral;
                        currentToken += currentChar;
                    }
                    else if (currentChar == '"')
                    {
                        currentTokenType = TokenTypes.StringLiteral;
                        currentToken += currentChar;
                    }
                   else if (Char.IsWhiteSpace(currentChar))
                    {
                    }
                   break;
            }
        }
    }
}
