/*
 * Elements of the postfix list that Parser builds and that Validate and Evaluator walk. Each
 * subclass's parameterless constructor fixes SymbolType, and the other constructor chains to it.
 * ValueSymbol carries a literal's text or a variable's name together with its DataType, while
 * OperatorSymbol keeps its Operator in Value.
 */
using System;

namespace ExpressionParser
{
    public abstract class Symbol
    {
        public SymbolTypes SymbolType { get; protected set; }
        public DataTypes DataType { get; protected set; }
        public Object Value { get; set; }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    public class ValueSymbol : Symbol
    {
        public ValueSymbol()
            : base()
        {
            SymbolType = SymbolTypes.Value;
        }

        public ValueSymbol(bool isLiteral, DataTypes dataType, object value) : this()
        {
            IsLiteral = isLiteral;
            Value = value;
            DataType = dataType;
        }

        public bool IsLiteral { get; set; }
    }

    public class OperatorSymbol : Symbol
    {
        public OperatorSymbol()
            : base()
        {
            SymbolType = SymbolTypes.Operator;
        }

        /// <summary>
        /// DataType is left unset here; the type checks read GetOperator().DataType instead.
        /// </summary>
        public OperatorSymbol(Operator op)
            : this()
        {
            Value = op;
        }

        public Operator GetOperator()
        {
            return Value as Operator;
        }
    }
}
