/*
 * Tests the breakpoint expression pipeline. Tokenizer.Tokenize turns text into typed tokens,
 * Parser reorders them into postfix order (its ToString lists the symbols comma-separated),
 * Validate checks operand types and brackets, and Evaluator reduces the postfix symbols to a
 * boolean using a dictionary of variables. Error messages from each stage are compared verbatim,
 * so their wording is part of the expected behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExpressionParser;
using Xunit;

namespace Tests
{
    public class ExpressionTests
    {
        private static Parser Parse(string expression)
        {
            // Stops before Validate, so the error tests can tell parse failures from validation
            // failures.
            var parser = new Parser(Tokenizer.Tokenize(expression));
            parser.Parse();
            return parser;
        }

        private static bool Evaluate(string expression, Dictionary<string, object> variables = null)
        {
            var parser = Parse(expression);
            parser.Validate();
            // A missing dictionary becomes an empty one, so literal-only expressions need no
            // variables.
            return new Evaluator(parser.ParsedSymbols, variables ?? new Dictionary<string, object>()).Evaluate();
        }

        [Fact]
        public void Tokens()
        {
            // Variable tokens are typed by name, and "currentevent" still matches, so names are
            // case-insensitive; TRUE becomes the literal true, the escapes \" and \\ are resolved
            // inside the string, and every token's second field is Unknown at this stage.
            Assert.Equal(new[] {
                    "OpeningBracket : Unknown : (", "NumericVariable : Unknown : CurrentRecordNo", "BinaryOperator : Unknown : >=",
                    "NumericLiteral : Unknown : 10", "ClosingBracket : Unknown : )", "BinaryOperator : Unknown : &&",
                    "StringVariable : Unknown : currentevent", "BinaryOperator : Unknown : =^", "StringLiteral : Unknown : On\"Err\\or",
                    "BinaryOperator : Unknown : ||", "BooleanLiteral : Unknown : true" },
                Tokenizer.Tokenize("(CurrentRecordNo >= 10) && currentevent =^ \"On\\\"Err\\\\or\" || TRUE").Select(x => x.ToString()));
        }

        [Fact]
        public void PrecedenceAndBrackets()
        {
            // Postfix order shows precedence: in "1 + 2 * 3 = 7" the product 2,3,* is emitted
            // before +, and brackets in the next case move + ahead of *.
            Assert.Equal("1,2,3,*,+,7,=,", Parse("1 + 2 * 3 = 7").ToString());
            Assert.Equal("1,2,+,3,*,9,=,", Parse("(1 + 2) * 3 = 9").ToString());
            // ^ binds tighter than *, comparison tighter than &&, and && tighter than ||, which is
            // why true,false,&& comes before the final ||.
            Assert.Equal("2,3,^,2,*,16,=,true,false,&&,||,", Parse("2 ^ 3 * 2 = 16 || true && false").ToString());
            Assert.True(Evaluate("(1 + 2) * 3 = 9"));
            Assert.False(Evaluate("1 + 2 * 3 = 9"));
        }

        [Theory]
        [InlineData("10 - 4 / 3 % 2 = 9")]
        [InlineData("2 ^ 10 > 1000 && 3 <= 3 && false = (4 >= 5) && 1 < 2 && 1 != 2")]
        [InlineData("CurrentEvent + \"x\" = \"OnErrorx\" && CurrentEvent != \"onerror\"")]
        [InlineData("CurrentEvent =^ \"ONERROR\" && CurrentTaskName !=^ \"LOAD\"")]
        [InlineData("true != false && (false || true) = true")]
        [InlineData("CurrentRecordNo * 2 = 14 && PreviousTaskName = \"\"")]
        [InlineData("!(CurrentRecordNo = 8) && !false")]
        [InlineData("(CurrentRecordNo > 5) = (1 < 2) && CurrentRecordNo > 5 = true")]
        [InlineData("CurrentTaskName != \"Load.Customers\" && CurrentEvent =\t\"OnError\"")]
        [InlineData("currentevent = \"OnError\"")]
        public void EachOperatorKind(string expression)
        {
            // CurrentRecordNo is an int, so numeric operators apply to it; PreviousTaskName is
            // empty, so it equals "".
            var variables = new Dictionary<string, object> {
                { "CurrentEvent", "OnError" }, { "CurrentTaskName", "Load Customers" }, { "CurrentRecordNo", 7 }, { "PreviousTaskName", "" } };
            // Every case must be true with these variables; for example "10 - 4 / 3 % 2 = 9" only
            // holds with integer division: 4 / 3 = 1, 1 % 2 = 1, 10 - 1 = 9.
            Assert.True(Evaluate(expression, variables));
        }

        [Theory]
        [InlineData("CurrentEvent = 5", "Syntax error. Either operators & operands are incompatible or wrong no of operands are specified.")]
        [InlineData("1 + 2", "The expression should evaluate to a boolean value.")]
        [InlineData("((1 = 1)", "Syntax error - No of left paranthesis is more than no of right paranthesis.")]
        [InlineData("() && 1 = 1", "Syntax error - There should be ana expression inside paranthesis ().")]
        public void ValidationErrors(string expression, string message)
        {
            // Assert.Throws requires the exact type, so each stage throws a plain System.Exception
            // rather than a subclass.
            Assert.Equal(message, Assert.Throws<Exception>(() => Parse(expression).Validate()).Message);
        }

        [Theory]
        [InlineData("Duration > 1", "Unknown variable 'Duration'")]
        [InlineData("CurrentEvent = \"OnError", "Unterminated string constant.")]
        [InlineData("1 = 1 &&", "Unable to parse the expression after character no '9'")]
        [InlineData("1 =* 1", "Invalid operator")]
        public void TokenizerErrors(string expression, string message)
        {
            // These failures come from Tokenize itself, before any parsing: unknown names, an open
            // string, text left over after the last operator, and an unrecognised operator.
            Assert.Equal(message, Assert.Throws<Exception>(() => Tokenizer.Tokenize(expression)).Message);
        }

        [Fact]
        public void ParserErrors()
        {
            // A stray closing bracket and a string operand for - are already rejected by Parse,
            // before Validate runs.
            Assert.Equal("Mismatched paranthesis found.", Assert.Throws<Exception>(() => Parse("1 = 1)")).Message);
            Assert.Equal("Unable to parse operator -", Assert.Throws<Exception>(() => Parse("\"a\" - \"b\" = \"c\"")).Message);
        }
    }
}
