// Stand-in for B83.ExpressionParser: evaluates arithmetic text through the .NET class library's
// DataTable.Compute. Not the library's code.
using System;
using System.Data;
using System.Globalization;

namespace B83.ExpressionParser
{
    public class Expression
    {
        public Expression(double value) { Value = value; }
        public double Value { get; }
    }

    public class ExpressionParser
    {
        public Expression EvaluateExpression(string expression) =>
            new Expression(Convert.ToDouble(new DataTable().Compute(expression, null), CultureInfo.InvariantCulture));
    }
}
