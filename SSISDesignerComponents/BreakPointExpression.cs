/*
 * Breakpoint that fires when a parsed expression evaluates to true against a set of named
 * variables. The symbols come from ParsedSymbols, which must be assigned before evaluation. The
 * caller passes the variables on each check. Once HitCount is above zero, the breakpoint no longer
 * evaluates at all.
 */
using System.Collections.Generic;
using ExpressionParser;

namespace SSISDesignerComponents {
    public class BreakPointExpression : BreakPoint {

        private List<Symbol> _parsedSymbols;
        private int _hitCount;

        public BreakPointExpression() : base() {
            BreakPointType = BreakPointTypes.Expression;
        }
        public BreakPointExpression(string name, string expression) : this() {
            Name = name;
            Expression = expression;
        }

        public List<Symbol> ParsedSymbols {
            get { return _parsedSymbols; }
            set { _parsedSymbols = value; }
        }
        public string Expression {get;set;}
        public string Name { get; set; }

        internal override string GetCriterionDisplayString() {
            return "Name: '" + Name + "' Expression: '" + Expression + "'";
        }

        public int HitCount { get { return _hitCount; } set { _hitCount = value; } }

        /// <summary>
        /// Returns false without evaluating whenever HitCount is positive, and HitCount is not
        /// changed here.
        /// </summary>
        public bool IsBreakpointHit(Dictionary<string, object> variables) {
            if (HitCount > 0) {
                return false;
            }
            return Evaluate(variables);
        }
        
        private bool Evaluate(Dictionary<string, object> variables) {
            Evaluator evaluator = new Evaluator(_parsedSymbols, variables);
            return evaluator.Evaluate();
        }
    }
}
