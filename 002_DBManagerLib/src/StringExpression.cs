/*
 * Renders one column-against-string condition as SQL text: equality becomes [column] = 'value' and
 * containment becomes [column] like '%value%'. Before that, the column name's closing brackets and
 * the value's single quotes are doubled.
 */
using System;

namespace DBManagerLib {

    public class StringExpression : Expression {
        public enum StringComparison { EQUALS, CONTAINS }

        private const string CONTAINS = "like";
        private const string EQUALS = "=";
        private StringComparison op;
        private String operand1;
        private String operand2;

        public StringExpression(String operand1, StringComparison op, String operand2) {
            this.operand1 = operand1;
            this.operand2 = operand2;
            this.op = op;
        }

        /// <summary>
        /// For example, column Name with CONTAINS and O'Neil renders [Name] like '%O''Neil%'. Any %
        /// or _ in the value keeps its like-wildcard meaning.
        /// </summary>
        public String Representation(int depthLevel) {
            String prependAnd = "";

            string column = EscapeIdentifier(operand1);
            string value = EscapeLiteral(operand2);

            string opRep = "";
            switch(op) {
                case StringComparison.EQUALS:
                    opRep = $"[{column}] {EQUALS} '{value}'";
                    break;
                case StringComparison.CONTAINS:
                    opRep = $"[{column}] {CONTAINS} '%{value}%'";
                    break;
                // Any other enum value renders as an empty string.
                default:
                    opRep = "";
                    break;
            }

            return prependAnd + opRep;
        }

        /// <summary>
        /// Doubling ] keeps the name inside one bracket-quoted identifier. Null passes through and
        /// interpolates as empty text.
        /// </summary>
        private static string EscapeIdentifier(string name) {
            return name == null ? null : name.Replace("]", "]]");
        }

        /// <summary>
        /// Doubling ' puts a quote inside an SQL string literal. A null value passes through and
        /// renders as ''.
        /// </summary>
        private static string EscapeLiteral(string value) {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
