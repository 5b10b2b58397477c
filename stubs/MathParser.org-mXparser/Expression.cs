// Stand-in for mXparser's Expression (see MathParser.org-mXparser.csproj): reads the expression
// text with "." as the decimal point and calculates it; calculate() gives NaN for text it cannot
// read (as mXparser does for a syntax error).
using System;
using System.Globalization;

namespace org.mariuszgromada.math.mxparser
{
    public class Expression
    {
        private readonly string expressionString;
        private int position;

        public Expression(string expressionString)
        {
            this.expressionString = expressionString ?? string.Empty;
        }

        public string getExpressionString() => expressionString;

        public double calculate()
        {
            position = 0;
            try
            {
                var value = ParseSum();
                SkipSpaces();
                return position == expressionString.Length ? value : double.NaN;
            }
            catch (FormatException)
            {
                return double.NaN;
            }
        }

        // sum := product (('+' | '-') product)*
        private double ParseSum()
        {
            var value = ParseProduct();
            while (true)
            {
                if (Accept('+')) value += ParseProduct();
                else if (Accept('-')) value -= ParseProduct();
                else return value;
            }
        }

        // product := power (('*' | '/' | '%') power)*
        private double ParseProduct()
        {
            var value = ParsePower();
            while (true)
            {
                // Here '%' is the remainder. mXparser reads '%' as a percent sign and writes the
                // remainder as '#', which gives NaN here.
                if (Accept('*')) value *= ParsePower();
                else if (Accept('/')) value /= ParsePower();
                else if (Accept('%')) value %= ParsePower();
                else return value;
            }
        }

        // power := unary ('^' power)?   (right-associative)
        private double ParsePower()
        {
            var value = ParseUnary();
            return Accept('^') ? Math.Pow(value, ParsePower()) : value;
        }

        // unary := ('+' | '-') unary | '(' sum ')' | number
        private double ParseUnary()
        {
            if (Accept('+')) return ParseUnary();
            if (Accept('-')) return -ParseUnary();
            if (Accept('('))
            {
                var value = ParseSum();
                if (!Accept(')')) throw new FormatException();
                return value;
            }
            // Function and constant names such as sin or pi give NaN here; mXparser knows them.
            return ParseNumber();
        }

        private double ParseNumber()
        {
            SkipSpaces();
            var start = position;
            while (position < expressionString.Length
                   && (char.IsDigit(expressionString[position]) || expressionString[position] == '.'))
                position++;
            if (position < expressionString.Length && (expressionString[position] == 'e' || expressionString[position] == 'E')
                && position > start)
            {
                var mark = position++;
                if (position < expressionString.Length && (expressionString[position] == '+' || expressionString[position] == '-'))
                    position++;
                if (position < expressionString.Length && char.IsDigit(expressionString[position]))
                    while (position < expressionString.Length && char.IsDigit(expressionString[position])) position++;
                else
                    position = mark;
            }
            if (position == start) throw new FormatException();
            return double.Parse(expressionString.Substring(start, position - start), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private bool Accept(char c)
        {
            SkipSpaces();
            if (position < expressionString.Length && expressionString[position] == c)
            {
                position++;
                return true;
            }
            return false;
        }

        private void SkipSpaces()
        {
            while (position < expressionString.Length && char.IsWhiteSpace(expressionString[position]))
                position++;
        }
    }
}
