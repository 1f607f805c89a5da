/*
 * Checks breakpoint expression text by tokenizing, parsing and validating it, in that order. Any
 * exception from those steps becomes a false result with an "Error: " message rather than escaping
 * to the caller.
 */
using System;
using System.Collections.Generic;
using ExpressionParser;

namespace SSISDesignerComponents {
    public static class BreakointExpressionParser {

        internal static bool Validate(string expr, out string message, out List<Symbol> parsedSymbols) {
            message = "";
            parsedSymbols = null;
            try{
                List<Token> list = ExpressionParser.Tokenizer.Tokenize(expr);
                Parser parser = new Parser(list);
                parser.Parse();
                parser.Validate();
                // Only reached when every step succeeded, so parsedSymbols stays null on failure.
                parsedSymbols = parser.ParsedSymbols;
            }
            catch (Exception e) {
                message = "Error: " + e.Message;
                return false;
            }
            return true;
        }

        internal static bool Validate(string expr, out string message) {

                List<Symbol> parsedSymbols;
                return Validate(expr, out message, out parsedSymbols);
        }
    }
}
