/*
 * Lists the recognised variable names and evaluates a parsed postfix list against values supplied
 * by the caller. Name checks ignore case, and only numeric and string variables are listed, so no
 * name maps to BooleanVariable. Evaluator walks ParsedSymbols with an object stack: it pushes
 * literal text or looked-up values, replaces operands with each Operator.Evaluate result, and
 * converts the one remaining value to bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExpressionParser
{
    public class Variables
    {
        public static string[] NumericVariables = new string[] { "TotalDurationTillPreviousEvent", "CurrentEventDuration", "PreviousEventDuration", "CurrentRecordNo" };
        public static string[] StringVariables = new string[] { "CurrentTaskName", "CurrentTaskID", "PreviousTaskName", "PreviousTaskID", "CurrentEvent", "PreviousEvent" };

        public static bool IsValidVariable(string identifier)
        {
            if ((from x in NumericVariables where x.ToLower() == identifier.ToLower() select x).Count() > 0)
                return true;

            if ((from x in StringVariables where x.ToLower() == identifier.ToLower() select x).Count() > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Numeric names are checked first; a name in neither list comes back as Identifier, which
        /// Parse rejects.
        /// </summary>
        public static TokenTypes GetVariableType(string identifier)
        {
            if ((from x in NumericVariables where x.ToLower() == identifier.ToLower() select x).Count() > 0)
                return TokenTypes.NumericVariable;

            if ((from x in StringVariables where x.ToLower() == identifier.ToLower() select x).Count() > 0)
                return TokenTypes.StringVariable;

            return TokenTypes.Identifier;
        }
    }

    public class Evaluator
    {
        public Evaluator(List<Symbol> parsedSymbols, Dictionary<string,object> variables)
        {
            this.ParsedSymbols = parsedSymbols;
            // Copies into a case-insensitive dictionary, so later changes to the caller's
            // dictionary are not seen, and two keys that differ only in case make the copy throw.
            this.Variables = new Dictionary<string, object>(variables, StringComparer.OrdinalIgnoreCase);
        }

        public List<Symbol> ParsedSymbols { get; private set; }
        public Dictionary<string, object> Variables { get; private set; }

        private object GetVariableValue( string variableName )
        {
            object value = null;
            
            // A missing variable evaluates to null rather than throwing; names match in any case,
            // as the tokenizer accepts them.
            if( Variables.ContainsKey(variableName))
                value = Variables[variableName];

            return value;
        }

        public bool Evaluate()
        {
            bool result = false;

            Stack<object> stack = new Stack<object>();

            foreach (Symbol s in ParsedSymbols)
            {
                if (s.SymbolType == SymbolTypes.Value)
                {
                    object value;

                    // Variables push the value looked up by name; literals push the stored token
                    // text, so a numeric literal arrives as a string.
                    if( ! (s as ValueSymbol).IsLiteral )
                        value = GetVariableValue( s.Value.ToString() );
                    else
                        value = s.Value;
                    
                    stack.Push( value );
                }
                else
                {
                    var op = (s as OperatorSymbol).GetOperator();

                    int len = op.Length == OperatorLengths.Binary ? 2 : 1;

                    AssertIsTrue(stack.Count >= len, "Syntax error");

                    object[] args = new object[len];

                    // Operands are popped top first, so for a binary operator args[0] is the right
                    // operand and args[1] the left; for a < b, args is { b, a }.
                    for (int i = 0; i < len; i++)
                    {
                        args[i] = stack.Pop();
                    }

                    stack.Push(op.Evaluate(args));
                }
            }

            // Exactly one value must remain. Convert.ToBoolean turns it into the result, gives
            // false for null and throws when the value cannot be read as a boolean.
            AssertIsTrue(stack.Count == 1, "Syntax error");

            result = Convert.ToBoolean(stack.Pop());

            return result;
        }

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
    }
}
