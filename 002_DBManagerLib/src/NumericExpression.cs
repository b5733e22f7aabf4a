/*
 * Builds one comparison between a bracketed column name and a numeric literal, as text for a
 * query's conditions. Each public constructor turns its number into a string and passes it to the
 * private constructor. The private constructor stores the operands and the operator, and
 * Representation later joins them with the matching symbol.
 */
using System;

namespace DBManagerLib
{
    /// <summary>
    /// ONLY USE THIS CLASS FOR INTEGRAL/NON_FLOATING TYPES. DOUBLES/FLOATS WILL HAVE PRECISION PROBLEMS.
    /// </summary>
    public class NumericExpression : Expression
    {
        public enum NumberCompare { LESS_THAN, LESS_THAN_EQUALS, EQUALS, MORE_THAN, MORE_THAN_EQUALS }

        private const String LESS_THAN = "<", LESS_THAN_EQUALS = "<=", EQUALS = "=", MORE_THAN = ">", MORE_THAN_EQUALS = ">=";

        private string operand1;
        private string operand2;
        private NumberCompare op;

        /// <summary>
        /// Represent a double operand.
        /// </summary>
        /// <param name="operand1"></param>
        /// <param name="op"></param>
        /// <param name="operand2Double"></param>
        public NumericExpression(string operand1, NumberCompare op, double operand2Double) : this(operand1,op, operand2Double.ToString(System.Globalization.CultureInfo.InvariantCulture))
        {
        }

        /// <summary>
        /// Represent ulong operand.
        /// </summary>
        /// <param name="operand1"></param>
        /// <param name="op"></param>
        /// <param name="operand2Ulong"></param>
        public NumericExpression(string operand1, NumberCompare op, ulong operand2Ulong) : this(operand1, op, ((long)operand2Ulong).ToString())
        {

        }

        /// <summary>
        /// operand2 is kept exactly as the public constructors formatted it. The double form uses
        /// the invariant culture, so 2.5 always becomes "2.5" whatever the machine's locale. The
        /// ulong form is cast to long first, so under the default unchecked conversion
        /// ulong.MaxValue becomes "-1".
        /// </summary>
        private NumericExpression(string operand1, NumberCompare op, string operand2)
        {
            this.operand1 = operand1;
            this.operand2 = operand2;
            this.op = op;
        }


        /// <summary>
        /// operand1 is wrapped in square brackets as an identifier and operand2 is inserted
        /// unquoted, so ("Count", MORE_THAN, 5UL) yields "[Count] &gt; 5". An operator outside the
        /// five cases yields an empty string.
        /// </summary>
        public string Representation(int depthLevel)
        {
            string ret = "";
            switch (op)
            {
                case NumberCompare.EQUALS:
                    ret = "[" + operand1 + "] = " + operand2;
                    break;

                case NumberCompare.LESS_THAN:
                    ret = "[" + operand1 + "] < " + operand2;
                    break;

                case NumberCompare.LESS_THAN_EQUALS:
                    ret = "[" + operand1 + "] <= " + operand2;
                    break;

                case NumberCompare.MORE_THAN:
                    ret = "[" + operand1 + "] > " + operand2;
                    break;

                case NumberCompare.MORE_THAN_EQUALS:
                    ret = "[" + operand1 + "] >= " + operand2;
                    break;

                default:
                    ret = "";
                    break;
            }
            return "" + ret;
        }
    }
}
