/*
 * Defines the expression operators as a shared static table, each entry pairing its text with a
 * precedence number, operand data type, kind, arity, associativity and an evaluator delegate. The
 * static constructor fills Operators once and keeps the parenthesis entries separate. The same
 * text is listed for several data types, so lookups go through GetOperator with text, data type
 * and arity together. Evaluate hands the operand array to the entry's delegate, and the binary
 * evaluators compute args[1] op args[0].
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace ExpressionParser
{
    public class Operator
    {
        public Operator(string text, int precedence, DataTypes dataType, OperatorTypes operatorType, OperatorLengths length, bool isLeftAssociative, OperationEvaluator opEvaluator)
        {
            this.Text = text;
            this.Precdence = precedence;
            this.DataType = dataType;
            this.OperatorType = operatorType;
            this.Length = length;
            this.IsLeftAssociative = isLeftAssociative;
            this.OpEvaluator = opEvaluator;
        }
        /// <summary>
        /// Gives the data type name and the text, e.g. "Numeric : +".
        /// </summary>
        public override string ToString()
        {
            return Enum.GetName(typeof(DataTypes), DataType) + " : " + this.Text;            
        }

        public string Text { get; set; }
        public int Precdence { get; set; }
        public DataTypes DataType { get; set; }            
        public OperatorTypes OperatorType { get; set; }        
        public OperatorLengths Length { get; set; }            
        public bool IsLeftAssociative { get; set; }
        public OperationEvaluator OpEvaluator { get; set; }

        /// <summary>
        /// Shared by every caller; the static constructor fills it once with every operator except
        /// the parentheses.
        /// </summary>
        public static List<Operator> Operators;
        public static Operator LeftParanthesis;
        public static Operator RightParanthesis;

        /// <summary>
        /// Precedence numbers run from 0 for "!" to 6 for "||", and every entry is
        /// left-associative. Each combination of text, data type and arity appears once, so
        /// GetOperator finds at most one match.
        /// </summary>
        static Operator()
        {
            Operators = new List<Operator>();

            // Parentheses get precedence -1 and an evaluator that returns null. They stay out of
            // Operators, so GetOperator, IsLogicalOperator and IsRelationalOperator never find
            // them.
            LeftParanthesis = new Operator("(", -1, DataTypes.Boolean, OperatorTypes.Logical, OperatorLengths.Unary, true, DummyEvaluator);
            RightParanthesis = new Operator(")", -1, DataTypes.Boolean, OperatorTypes.Logical, OperatorLengths.Unary, true, DummyEvaluator);
            Operators.Add(new Operator("!", 0, DataTypes.Boolean, OperatorTypes.Logical, OperatorLengths.Unary, true, BooleanEvaluator));
            Operators.Add(new Operator("^", 1, DataTypes.Numeric, OperatorTypes.Operation, OperatorLengths.Binary, true, NumericEvaluator));
            Operators.Add(new Operator("*", 2, DataTypes.Numeric, OperatorTypes.Operation, OperatorLengths.Binary, true, NumericEvaluator));
            Operators.Add(new Operator("/", 2, DataTypes.Numeric, OperatorTypes.Operation, OperatorLengths.Binary, true, NumericEvaluator));
            Operators.Add(new Operator("%", 2, DataTypes.Numeric, OperatorTypes.Operation, OperatorLengths.Binary, true, NumericEvaluator));
            Operators.Add(new Operator("+", 3, DataTypes.Numeric, OperatorTypes.Operation, OperatorLengths.Binary, true, NumericEvaluator));
            Operators.Add(new Operator("-", 3, DataTypes.Numeric, OperatorTypes.Operation, OperatorLengths.Binary, true, NumericEvaluator));
            // Shares "+" and precedence 3 with the numeric entry; only DataType tells the two
            // apart.
            Operators.Add(new Operator("+", 3, DataTypes.String, OperatorTypes.Operation, OperatorLengths.Binary, true, StringEvaluator));
            Operators.Add(new Operator(">", 4, DataTypes.Numeric, OperatorTypes.Comparison, OperatorLengths.Binary, true, NumericEvaluator));
            Operators.Add(new Operator("<", 4, DataTypes.Numeric, OperatorTypes.Comparison, OperatorLengths.Binary, true, NumericEvaluator));
            Operators.Add(new Operator(">=", 4, DataTypes.Numeric, OperatorTypes.Comparison, OperatorLengths.Binary, true, NumericEvaluator));
            Operators.Add(new Operator("<=", 4, DataTypes.Numeric, OperatorTypes.Comparison, OperatorLengths.Binary, true, NumericEvaluator));
            Operators.Add(new Operator("!=", 4, DataTypes.Numeric, OperatorTypes.Comparison, OperatorLengths.Binary, true, NumericEvaluator));
            Operators.Add(new Operator("=", 4, DataTypes.Numeric, OperatorTypes.Comparison, OperatorLengths.Binary, true, NumericEvaluator));
            Operators.Add(new Operator("!=", 4, DataTypes.String, OperatorTypes.Comparison, OperatorLengths.Binary, true, StringEvaluator));
            Operators.Add(new Operator("=", 4, DataTypes.String, OperatorTypes.Comparison, OperatorLengths.Binary, true, StringEvaluator));
            Operators.Add(new Operator("!=^", 4, DataTypes.String, OperatorTypes.Comparison, OperatorLengths.Binary, true, StringEvaluator));
            Operators.Add(new Operator("=^", 4, DataTypes.String, OperatorTypes.Comparison, OperatorLengths.Binary, true, StringEvaluator));
            Operators.Add(new Operator("!=", 4, DataTypes.Boolean, OperatorTypes.Comparison, OperatorLengths.Binary, true, BooleanEvaluator));
            Operators.Add(new Operator("=", 4, DataTypes.Boolean, OperatorTypes.Comparison, OperatorLengths.Binary, true, BooleanEvaluator));
            Operators.Add(new Operator("&&", 5, DataTypes.Boolean, OperatorTypes.Logical, OperatorLengths.Binary, true, BooleanEvaluator));
            Operators.Add(new Operator("||", 6, DataTypes.Boolean, OperatorTypes.Logical, OperatorLengths.Binary, true, BooleanEvaluator));
        }

        public static object DummyEvaluator(Operator op, object[] args)
        {
            return null;
        }

        /// <summary>
        /// Both operands go through Convert.ToInt64, so the arithmetic is done on 64-bit integers.
        /// For args {2, 7}, "/" gives 7 / 2 = 3 and "-" gives 7 - 2 = 5. The comparison cases
        /// return a bool instead of a long.
        /// </summary>
        public static object NumericEvaluator(Operator op, object[] args)
        {
            object result = null;

            Int64 op2 = Convert.ToInt64(args[1]);
            Int64 op1 = Convert.ToInt64(args[0]);

            switch (op.Text)
            {
                case "^":
                    // Math.Pow works in double and its result is converted back, so args {3, 2}
                    // give 2^3 = 8.
                    result = Convert.ToInt64(Math.Pow(op2, op1));
                    break;
                case "+":
                    result = op2 + op1;
                    break;
                case "-":
                    result = op2 - op1;
                    break;
                case "*":
                    result = op2 * op1;
                    break;
                case "/":
                    // Integer division truncates toward zero; a zero right operand throws
                    // DivideByZeroException.
                    result = op2 / op1;
                    break;
                case "%":
                    result = op2 % op1;
                    break;
                case ">":
                    result = op2 > op1;
                    break;
                case "<":
                    result = op2 < op1;
                    break;
                case ">=":
                    result = op2 >= op1;
                    break;
                case "<=":
                    result = op2 <= op1;
                    break;
                case "=":
                    result = op2 == op1;
                    break;
                case "!=":
                    result = op2 == op1 ? false : true;
                    break;
                default:
                    throw new Exception("Invalid numeric operator '" + op.Text + "'");
            }
            
            return result;
        }

        /// <summary>
        /// Operands become strings through Convert.ToString, and "+" concatenates them as args[1] +
        /// args[0], so {"b", "a"} gives "ab".
        /// </summary>
        public static object StringEvaluator(Operator op, object[] args)
        {
            object result = null;

            string op2 = Convert.ToString(args[1]);
            string op1 = Convert.ToString(args[0]);
            
            switch (op.Text)
            {
                case "+" :
                    result = op2 + op1;
                    break;
                case "=":
                    result = op2 == op1;
                    break;
                case "!=":
                    result = op2 != op1;
                    break;
                case "=^":
                    // "=^" and "!=^" compare after ToLower, which uses the current culture, so
                    // "ABC" =^ "abc" is true.
                    result = op2.ToLower() == op1.ToLower();
                    break;
                case "!=^":
                    result = op2.ToLower() != op1.ToLower();
                    break;
                default:
                    throw new Exception("Invalid string operator '" + op.Text + "'");
            }

            return result;
        }

        /// <summary>
        /// Convert.ToBoolean accepts bools and the strings "true" and "false" in any case; other
        /// text throws FormatException. The unary "!" has its one operand in args[0].
        /// </summary>
        public static object BooleanEvaluator(Operator op, object[] args)
        {
            object result = null;

            // With a two-element array this reads args[1]; with one element, both variables hold
            // the same value.
            bool op2 = Convert.ToBoolean(args[args.Length - 1]);
            bool op1 = Convert.ToBoolean(args[0]);

            switch (op.Text)
            {
                case "=":
                    result =(op2 == op1) ? true : false;
                    break;
                case "!=":
                    result = (op2 == op1) ? false: true;
                    break;
                case "&&":
                    // Both operands are already converted, so "&&" and "||" here only choose a
                    // result; neither operand is skipped.
                    result = op2? op1 : false;
                    break;
                case "||":
                    result = op2? true : op1;
                    break;
                case "!":
                    result = !op1;
                    break;
                default:
                    throw new Exception("Invalid boolean operator '" + op.Text + "'");
            }

            return result;
        }

        /// <summary>
        /// Returns null when nothing matches, e.g. "-" with DataTypes.String, since only the
        /// numeric "-" is listed.
        /// </summary>
        internal static Operator GetOperator(string text, DataTypes dataType, OperatorLengths length)
        {
            return Operators.Where(x => x.Text == text && x.DataType == dataType && x.Length == length).FirstOrDefault();
        }

        /// <summary>
        /// Parentheses match only each other, by text. Otherwise text, precedence, kind, data type,
        /// arity and associativity must all agree, and the evaluator is not compared. The numeric
        /// and string "+" differ only in DataType, so they are not the same.
        /// </summary>
        internal static bool AreSameOperators(Operator o1, Operator o2)
        {
            if (o1.Text == Operator.LeftParanthesis.Text && o2.Text == Operator.LeftParanthesis.Text || 
                o1.Text == Operator.RightParanthesis.Text && o2.Text == Operator.RightParanthesis.Text)
            {
                return true;
            }

            if (o1.Text == Operator.LeftParanthesis.Text || o2.Text == Operator.LeftParanthesis.Text ||
                o1.Text == Operator.RightParanthesis.Text || o2.Text == Operator.RightParanthesis.Text)
            {
                return false;
            }
            
            return o1.Text == o2.Text &&
                   o1.Precdence == o2.Precdence &&
                   o1.OperatorType == o2.OperatorType &&
                   o1.DataType == o2.DataType &&
                   o1.Length == o2.Length &&
                   o1.IsLeftAssociative == o2.IsLeftAssociative;
        }
        
        /// <summary>
        /// Searches only Operators, so "(" and ")" are not counted even though their type is
        /// Logical; "!", "&amp;&amp;" and "||" are counted.
        /// </summary>
        internal static bool IsLogicalOperator(string op)
        {
            return (Operators.Where(x => x.OperatorType == OperatorTypes.Logical && x.Text == op).Count() > 0);
        }

        /// <summary>
        /// True for any comparison text regardless of data type, such as "=", "!=" or "=^".
        /// </summary>
        internal static bool IsRelationalOperator(string op)
        {
            return (Operators.Where(x => x. OperatorType == OperatorTypes.Comparison && x.Text == op).Count() > 0);
        }

        /// <summary>
        /// Passes the entry itself to its delegate, so one evaluator can serve many operators by
        /// switching on Text.
        /// </summary>
        internal object Evaluate(object[] args)
        {
            return OpEvaluator(this, args);
        }
    }
}
