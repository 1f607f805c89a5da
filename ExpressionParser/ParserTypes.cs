/*
 * Enumerations naming symbol kinds, tokenizer states, token kinds, data types and operator shapes,
 * plus the OperationEvaluator delegate type. TokenTypes classify the tokens Parse consumes, while
 * DataTypes and OperatorLengths drive operator lookup and operand checks.
 */
using System;


namespace ExpressionParser
{
    public enum Symbols
    {
        StringLiteral, NumericLiteral, BooleanLiteral, StringIdentifier, NumericIdentifier, BooleanIdentifier,

        NotOperator, // !
        ArithmaticBinaryOperator, // + - / * or
        StringBinaryOperator, // + or
        NumericRelationalOperator, // < > <= >= == != 
        StringRelationalOperator, // < > <= >= == != (associative) or (in, not in)
        BooleanRelationalLogicalOperator, // and or 

        OpeningBracket, // (
        ClosingBracket, // )

        Unknown
    }

    public enum TokenizerStates { Initial, StringLiteral, StringLiteralES, NumericLiteral, Operator, WhiteSpace, Identifier, Error, OpeningBracket, ClosingBracket, End }

    public enum TokenTypes { StringLiteral, NumericLiteral, BooleanLiteral, StringVariable, NumericVariable, BooleanVariable, Identifier, UnaryOperator, BinaryOperator, OpeningBracket, ClosingBracket, Unknown}

    /// <summary>
    /// Validate requires each operand an operator consumes to match the operator's value here
    /// exactly, so these three types are never mixed implicitly.
    /// </summary>
    public enum DataTypes { Numeric, String, Boolean }
    public enum SymbolTypes { Value, Operator }

    /// <summary>
    /// Binary operators consume two stack entries in Validate and Evaluator, and unary ones consume
    /// one.
    /// </summary>
    public enum OperatorLengths { Unary, Binary }
    public enum OperatorTypes { Operation, Comparison, Logical }


    public delegate object OperationEvaluator(Operator op, object[] args);    
}
