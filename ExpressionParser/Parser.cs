/*
 * Converts a tokenized boolean expression from infix order into a postfix symbol list with a
 * shunting-yard pass, then type-checks that list. Parse walks the tokens once: value tokens go
 * straight to _symbols, while operators and left parentheses wait on _operatorstack until
 * precedence or a closing bracket releases them. Each binary operator is resolved per data type by
 * running GetTopOfListType over the output built so far. Validate reads _symbols, so it must
 * follow Parse, and ParsedSymbols hands the finished list to Evaluator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExpressionParser
{
    public class Parser
    {
        int _current = -1;
        List<Token> _tokens;
        Token _sym;

        private Parser() { }
        public Parser(List<Token> tokens )
        {
            _tokens = tokens;
            _current = -1;

            _stack = new Stack<Token>();
            _operatorstack = new Stack<Operator>();
            _symbols = new List<Symbol>();
        }

        /// <summary>
        /// Renders the postfix list as comma-separated text with a trailing comma; a value shows
        /// its stored text and an operator its Text, so the symbols for 1, 2 and &lt; give
        /// "1,2,&lt;,".
        /// </summary>
        public override string ToString()
        {
            string value = "";

            foreach(Symbol s in _symbols)
            {
                if (s.SymbolType == SymbolTypes.Value)
                    value += s.Value.ToString();
                else
                    value += (s as OperatorSymbol).GetOperator().Text;

                value += ",";
            }

            return value;
        }

        private Token getsym()
        {
            if (_current + 1 < _tokens.Count)
            {
                _current++;
                _sym = _tokens[_current];
            }
            return _sym;
        }

        /// <summary>
        /// Upper bound, in characters, on a string literal's length; Parse enforces it.
        /// </summary>
        private const int MAX_STRING_LENGTH = 1000;

        Stack<Token> _stack;
        Stack<Operator> _operatorstack;
        List<Symbol> _symbols;

        /// <summary>
        /// Returns the list field itself, not a copy; it is empty until Parse runs, and a later
        /// Parse replaces it with a new list.
        /// </summary>
        public List<Symbol> ParsedSymbols
        {
            get
            {
                return _symbols;
            }
        }

        public void DumpStack<T>(Stack<T> stack)
        {
            for (int i = 0; i < stack.Count; i++)
            {
            }
        }

        /// <summary>
        /// Each token is handled by its type; Parse throws on an over-long string literal, a
        /// numeric literal that long.TryParse rejects, an operator text with no match for its
        /// resolved type, a closing bracket with no open one, or any other token type, such as
        /// Identifier.
        /// </summary>
        public void Parse()
        {
            // Both containers are recreated, so calling Parse again rebuilds the output from the
            // same tokens instead of appending to it.
            _operatorstack = new Stack<Operator>();
            _symbols = new List<Symbol>();

            long val;
            
            Operator oper;
            Operator poppedOperator;

            foreach (var token in _tokens)
            {
                DumpStack<Operator>(_operatorstack);

                switch (token.TokenType)
                {
                    case TokenTypes.StringLiteral:
                        if (token.TokenText.Length > MAX_STRING_LENGTH)
                            throw new Exception("String length can not be greater than " + MAX_STRING_LENGTH);

                        // Literals (first argument true) keep their token text as the value;
                        // variables (false) keep the name, which Evaluator later looks up.
                        _symbols.Add(new ValueSymbol(true, DataTypes.String, token.TokenText));
                        break;

                    case TokenTypes.StringVariable:
                        _symbols.Add(new ValueSymbol(false, DataTypes.String, token.TokenText));
                        break;

                    case TokenTypes.NumericLiteral:
                        if (!long.TryParse(token.TokenText, out val))
                            throw new Exception("Numeric value can not be greater then " + long.MaxValue);

                        // The parse only proves the text fits a long; the symbol still stores the
                        // token text, not the parsed number.
                        _symbols.Add(new ValueSymbol(true, DataTypes.Numeric, token.TokenText));
                        break;

                    case TokenTypes.NumericVariable:
                        _symbols.Add(new ValueSymbol(false, DataTypes.Numeric, token.TokenText));
                        break;

                    case TokenTypes.BooleanLiteral:
                        _symbols.Add(new ValueSymbol(true, DataTypes.Boolean, token.TokenText));
                        break;

                    case TokenTypes.BooleanVariable:
                        _symbols.Add(new ValueSymbol(false, DataTypes.Boolean, token.TokenText));
                        break;

                    case TokenTypes.BinaryOperator:
                        // Logical operators are always Boolean; any other operator takes the type
                        // of its left operand's value, so "a + b" on strings picks the string "+"
                        // and "(1 < 2) = true" the Boolean "=". All types of one operator text
                        // share its precedence, so the type is settled after the pops below.
                        if (Operator.IsLogicalOperator(token.TokenText))
                            oper = Operator.GetOperator(token.TokenText, DataTypes.Boolean, OperatorLengths.Binary);
                        else
                            oper = Operator.GetOperator(token.TokenText, GetTopOfListType(_symbols), OperatorLengths.Binary);

                        // The first lookup must succeed, because it supplies the precedence and
                        // associativity that the popping loop compares.
                        AssertNotNull(oper, "Unable to parse operator " + token.TokenText);

                        if (_operatorstack.Count > 0)
                        {
                            poppedOperator = _operatorstack.Peek();

                            // Pops operators down to the nearest parenthesis while the top's
                            // Precdence value is no greater than the incoming one's, or strictly
                            // smaller when the incoming operator is not left-associative. A
                            // smaller Precdence value therefore binds tighter, and equal values
                            // group from the left.
                            while (!Operator.AreSameOperators(Operator.LeftParanthesis, poppedOperator) &&
                                   !Operator.AreSameOperators(Operator.RightParanthesis, poppedOperator) &&
                                   (
                                        // Associative (most of the binary operators - Add, Sub, Mul, Div, LessThan, OR AND)
                                        (oper.IsLeftAssociative && (oper.Precdence >= poppedOperator.Precdence)) ||

                                        // Non associative (NOT Sin, Cos operatosr)
                                        (!oper.IsLeftAssociative && (oper.Precdence > poppedOperator.Precdence))
                                    )
                                )
                            {
                                _operatorstack.Pop();
                                _symbols.Add(new OperatorSymbol(poppedOperator));

                                // Peek on an empty stack throws, so the loop ends here once
                                // everything is popped.
                                if (_operatorstack.Count <= 0)
                                    break;

                                poppedOperator = _operatorstack.Peek();
                            }
                        }

                        // The popped operators now end the output. If a comparison was popped, the
                        // top type is Boolean rather than the type of its last operand.
                        if (!Operator.IsLogicalOperator(token.TokenText))
                            oper = Operator.GetOperator(token.TokenText, GetTopOfListType(_symbols), OperatorLengths.Binary);

                        AssertNotNull(oper, "Unable to parse operator " + token.TokenText);

                        _operatorstack.Push(oper);

                        break;

                    case TokenTypes.UnaryOperator:
                        // Unary operators are always looked up as Boolean and pushed without
                        // popping anything, so their operand reaches the output before they do.
                        _operatorstack.Push(Operator.GetOperator(token.TokenText, DataTypes.Boolean, OperatorLengths.Unary));
                        break;

                    case TokenTypes.OpeningBracket:
                        // LeftParanthesis is one shared instance that acts as a barrier on the
                        // stack; the closing-bracket case finds it by reference.
                        _operatorstack.Push(Operator.LeftParanthesis);
                        break;

                    case TokenTypes.ClosingBracket:
                        
                        // Releases every operator pushed since the matching "(" and then discards
                        // the "(" itself, so parentheses never reach _symbols.
                        while( _operatorstack.Count > 0 && !ReferenceEquals(_operatorstack.Peek(), Operator.LeftParanthesis) )
                        {
                            oper = _operatorstack.Pop();
                            _symbols.Add(new OperatorSymbol(oper));
                        }

                        AssertIsTrue(_operatorstack.Count > 0, "Mismatched paranthesis found.");

                        _operatorstack.Pop();
                        continue;

                    default:
                        throw new Exception("Invalid identifier '" + token.TokenText);
                }
            }
            
            Operator popped;
            // At the end of input, the operators still waiting are released from the top of the
            // stack down.
            while (_operatorstack.Count > 0)
            {
                popped = _operatorstack.Pop();
                AssertIsTrue(!Operator.AreSameOperators(popped, Operator.RightParanthesis), "Mismatched paranthesis found.");

                _symbols.Add(new OperatorSymbol(popped));
            }
        }

        /// <summary>
        /// Checks parenthesis balance on the raw tokens, then simulates the postfix list on a stack
        /// of data types. Each operand an operator consumes must equal the operator's DataType;
        /// comparisons and logical operators leave Boolean, others leave their own type, and
        /// exactly one Boolean must remain. For 1, 2, &lt; the stack holds Numeric and Numeric, a
        /// numeric &lt; pops both and pushes Boolean, and the check passes.
        /// </summary>
        public void Validate()
        {
            int parIndicator = ValidateParanthesis();

            if( parIndicator != 0)
            {
                if (parIndicator > 0)
                    throw new Exception("Syntax error - No of left paranthesis is more than no of right paranthesis.");
                
                throw new Exception("Syntax error - No of left paranthesis is less than no of right paranthesis.");
            }

            Stack<DataTypes> stack = new Stack<DataTypes>();

            foreach( var sym in _symbols )
            {
                if (sym.SymbolType == SymbolTypes.Value)
                    stack.Push( sym.DataType == DataTypes.String ? DataTypes.String : (sym.DataType == DataTypes.Numeric ? DataTypes.Numeric : DataTypes.Boolean));
                else
                {
                    var op = (sym as OperatorSymbol).GetOperator();

                    // Binary operators consume two entries and unary ones one; a shorter stack
                    // means the operator lacks operands.
                    int len = op.Length == OperatorLengths.Binary ? 2 : 1;

                    AssertIsTrue( stack.Count >= len, "Syntax error" );

                    for( int i = 0; i < len; i++ )
                    {
                        DataTypes dt = stack.Pop();
                        AssertIsTrue(op.DataType == dt, "Syntax error. Either operators & operands are incompatible or wrong no of operands are specified.");
                    }

                    if (Operator.IsLogicalOperator(op.Text) || Operator.IsRelationalOperator(op.Text))
                        stack.Push(DataTypes.Boolean);
                    else
                        stack.Push(op.DataType );
                }
            }

            AssertIsTrue( stack.Count == 1, "Syntax error" );
            AssertIsTrue(stack.Pop() == DataTypes.Boolean, "The expression should evaluate to a boolean value.");
        }


        /// <summary>
        /// Returns the number of "(" minus the number of ")" and throws at once on an empty pair
        /// "()". Only the net count is checked, so a ")" that comes before its "(" is left to
        /// Parse, which throws when no "(" is on the stack.
        /// </summary>
        private int ValidateParanthesis()
        {
            int parCount = 0;
            Token pre = null;

            foreach( var t in _tokens )
            {
                if (pre != null && pre.TokenType == TokenTypes.OpeningBracket && t.TokenType == TokenTypes.ClosingBracket)
                    throw new Exception("Syntax error - There should be ana expression inside paranthesis ().");
            
                if (t.TokenType == TokenTypes.OpeningBracket)
                    parCount++;

                if (t.TokenType == TokenTypes.ClosingBracket)
                    parCount--;

                pre = t;
            }

            return parCount;
        }

        /// <summary>
        /// These guards turn a failed check into a plain Exception that carries the message.
        /// </summary>
        private void AssertNotNull(object o1, string message)
        {
            if (o1 == null)
                throw new Exception(message);
        }

        private void AssertIsTrue(bool v, string message)
        {
            if (!v)
                throw new Exception(message);
        }

        /// <summary>
        /// The type of the last value the postfix list leaves, as Validate works it out: an
        /// operator's result replaces its operands. It throws when a binary operator comes before
        /// any operand.
        /// </summary>
        private DataTypes GetTopOfListType(List<Symbol> _symbols)
        {
            Stack<DataTypes> stack = new Stack<DataTypes>();

            foreach (var sym in _symbols)
            {
                if (sym.SymbolType == SymbolTypes.Value)
                    stack.Push(sym.DataType);
                else
                {
                    var op = (sym as OperatorSymbol).GetOperator();

                    // Pops at most the operator's operand count and stops early on an empty stack,
                    // so a partial list never throws here. For 1, 2, + the two Numeric entries are
                    // replaced by the operator's type.
                    for (int i = op.Length == OperatorLengths.Binary ? 2 : 1; i > 0 && stack.Count > 0; i--)
                        stack.Pop();

                    stack.Push(Operator.IsLogicalOperator(op.Text) || Operator.IsRelationalOperator(op.Text) ? DataTypes.Boolean : op.DataType);
                }
            }

            // Every symbol pushes one entry, so the stack is empty only when the list is.
            if (stack.Count > 0)
                return stack.Peek();

            throw new Exception("GetTopOfListType: Unable to find.");
        }

        private Symbols GetArithMaticOperatorSymbol(string operatorText)
        {
            if ((from x in Operator.Operators where x.DataType == DataTypes.Numeric && x.OperatorType == OperatorTypes.Operation && x.Text == operatorText select x).Count() > 0)
                return Symbols.ArithmaticBinaryOperator;

            if ((from x in Operator.Operators where x.DataType == DataTypes.Numeric && x.OperatorType == OperatorTypes.Comparison && x.Text == operatorText select x).Count() > 0)
                return Symbols.NumericRelationalOperator;

            return Symbols.Unknown;
        }

        private Symbols GetStringOperatorSymbol(string operatorText)
        {
            if ((from x in Operator.Operators where x.DataType == DataTypes.String && x.OperatorType == OperatorTypes.Operation && x.Text == operatorText select x).Count() > 0)
                return Symbols.ArithmaticBinaryOperator;

            if ((from x in Operator.Operators where x.DataType == DataTypes.String && x.OperatorType == OperatorTypes.Comparison && x.Text == operatorText select x).Count() > 0)
                return Symbols.NumericRelationalOperator;

            return Symbols.Unknown;
        }

        private bool IsNumericToken(Token token)
        {
            return (token.TokenType == TokenTypes.NumericLiteral || token.TokenType == TokenTypes.NumericVariable);
        }

        private bool IsStringToken(Token token)
        {
            return (token.TokenType == TokenTypes.StringLiteral || token.TokenType == TokenTypes.StringVariable);
        }

        private bool IsBooleanToken(Token token)
        {
            return (token.TokenType == TokenTypes.BooleanLiteral || token.TokenType == TokenTypes.BooleanVariable);
        }
   }
}
