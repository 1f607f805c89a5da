/*
 * Holds one lexical token: its token type, its text and a Symbols value, which the two-argument
 * constructor sets to Symbols.Unknown.
 */
using System;

namespace ExpressionParser
{
    /// <summary>
    /// Represents a lexical token
    /// </summary>
    public class Token
    {
        public Token(TokenTypes tokenType, string tokenText)
        {
            TokenType = tokenType;
            TokenText = tokenText;
            Symbol = Symbols.Unknown;
        }

        public Token(TokenTypes tokenType, string tokenText, Symbols symbol)
        {
            TokenType = tokenType;
            TokenText = tokenText;
            Symbol = symbol;
        }

        /// <summary>
        /// Formats as type : symbol : text, e.g. "NumericLiteral : Unknown : 42".
        /// </summary>
        public override string ToString()
        {
            return Enum.GetName(typeof(TokenTypes), TokenType) + " : " + Enum.GetName(typeof(Symbols), Symbol) + " : " + TokenText;
        }

        #region Public Property Accessors

        /// <summary>
        /// The properties are internal, so other assemblies see a token's contents only through
        /// ToString.
        /// </summary>
        internal TokenTypes TokenType { get; set;}
        internal string TokenText { get; set; }
        internal Symbols Symbol { get; set; }
        #endregion
    }
}
