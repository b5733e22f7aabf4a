/*
 * Collects child expressions under one AND or OR operator and renders them as indented,
 * parenthesized text. AND is the default operator and null children are rejected. Every child is
 * rendered at the same depth as this node, not one level deeper.
 */
using System;
using System.Collections.Generic;

namespace DBManagerLib
{
    public class BooleanExpression : Expression
    {
        public enum BoolType { AND, OR };
        readonly List<Expression> expressions;
        readonly BoolType bType;

        public BooleanExpression() : this(BoolType.AND)
        {
        }

        public BooleanExpression(BoolType t)
        {
            this.bType = t;
            expressions = new List<Expression>();
        }

        public int NumberExpressions
        {
            get { return expressions.Count; }
        }

        public void AddExpression(Expression c)
        {
            if (c == null)
            {
                throw new ArgumentNullException("Cannot add null expression.");
            }
            this.expressions.Add(c);
        }
        public string Representation(int depthLevel)
        {
            if (depthLevel < 0)
            {
                throw new ArgumentException("Cannot pass negative depth");
            }
            string start = new string('\t', depthLevel);
            string e = start;
            if (expressions.Count > 0)
            {

                for (int i = 0; i < expressions.Count; i++)
                {
                    e += expressions[i].Representation(depthLevel);
                    if (i < expressions.Count - 1)
                    {
                        e += "\n\t" + start + bType.ToString() + " ";
                    }
                }

                // Example: at depth 0 with two AND children the result is a newline, "(", a
                // newline, the first child, a newline, a tab, "AND ", the second child, a newline
                // and ")".
                e = "\n" + start + "(\n" + e + "\n" + start + ")";
            }
            else
            {
                // With no children the result is empty rather than "()", so the leading tabs are
                // dropped too.
                e = "";
            }
            return e;
        }
    }
}
