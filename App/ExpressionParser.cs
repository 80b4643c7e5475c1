/*
 * Builds an IVfsValue tree from a Tokenizer by recursive descent: ParseExpression calls ParseSum,
 * which calls ParseProduct, which calls ParsePrimary, and a parenthesised group recurses back into
 * ParseExpression. Multiplication binds tighter than addition and subtraction, and at most one
 * comparison joins two sums at each expression level. Each step reads tokenizer.Current and calls
 * Advance only after accepting a token, so the tokenizer is shared mutable state whose position
 * carries the parse forward. Any failure returns null all the way up without rewinding the
 * tokenizer, so the token position after a failed parse is wherever the failure happened.
 */
namespace App
{
    public static class ExpressionParser
    {
        /// <summary>
        /// Keyed by StatusCode members. The first six entries return 1 or 0 for ==, !=, &lt;,
        /// &lt;=, &gt;, &gt;= and the last three are +, - and *; the parse methods take their
        /// operators from here by key.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<StatusCode, LongBinaryOperator>
            Operations =
                new System.Collections.Generic.Dictionary<StatusCode, LongBinaryOperator>()
                {
                    {StatusCode.StatusIdle, (left, right) => left == right ? 1 : 0},
                    {StatusCode.StatusReady, (left, right) => left != right ? 1 : 0},
                    {StatusCode.StatusBusy, (left, right) => left < right ? 1 : 0},
                    {StatusCode.StatusWaiting, (left, right) => left <= right ? 1 : 0},
                    {StatusCode.StatusDone, (left, right) => left > right ? 1 : 0},
                    {StatusCode.StatusFailed, (left, right) => left >= right ? 1 : 0},
                    {StatusCode.StatusError, (left, right) => left + right},
                    {StatusCode.StatusTimeout, (left, right) => left - right},
                    {StatusCode.StatusAborted, (left, right) => left*right}
                };

        public static IVfsValue ParseExpression(
            Tokenizer tokenizer,
            System.Collections.Generic.Dictionary<string, long> variables)
        {
            // Maps the six comparison token types onto the comparison entries of Operations; a
            // token type missing from this map ends the expression after the left sum.
            var comparisons =
                new
                    System.Collections.Generic.Dictionary<ErrorKind, LongBinaryOperator>()
                    {
                        {ErrorKind.ErrCode34, Operations[StatusCode.StatusIdle]},
                        {ErrorKind.ErrCode35, Operations[StatusCode.StatusReady]},
                        {ErrorKind.ErrCode36, Operations[StatusCode.StatusBusy]},
                        {ErrorKind.ErrCode37, Operations[StatusCode.StatusWaiting]},
                        {ErrorKind.ErrCode38, Operations[StatusCode.StatusDone]},
                        {ErrorKind.ErrCode39, Operations[StatusCode.StatusFailed]}
                    };
            var left = ParseSum(tokenizer,
                variables);
            if (left == null)
            {
                return null;
            }

            var tokenType = tokenizer.Current.Type;

            // With no comparison token, the left sum is the whole result, and the current token is
            // left for the caller, e.g. the closing token of a parenthesised group.
            if (!
                comparisons
                    .ContainsKey(tokenType))
            {
                return left;
            }

            // Only one comparison is consumed, so for a<b<c this returns a<b and leaves the second
            // comparison token unread.
            tokenizer.Advance();
            var right = ParseSum(tokenizer,
                variables);
            if (right == null)
            {
                return null;
            }
            var comparison = comparisons[tokenType];

            // The combined node keeps both operand trees and the chosen operator, e.g. 2+1==3
            // becomes a comparison node over the sum node 2+1 and the number 3.
            var combined = new CombinedValue(left,
                right,
                comparison);
            return combined;
        }

        private static IVfsValue ParseSum(
            Tokenizer tokenizer,
            System.Collections.Generic.Dictionary<string, long> variables)
        {
            // A leading ErrCode32 token acts as unary minus, and it is only recognised at the
            // start of a sum, so 2*-3 fails because ParsePrimary rejects that token and returns
            // null.
            var negate = false;
            if (tokenizer.Current.Type ==
                ErrorKind.ErrCode32)
            {
                negate = true;
                tokenizer.Advance();
            }
            var result = ParseProduct(tokenizer,
                    variables);
            if (result == null)
            {
                return null;
            }

            if (negate)
            {
                // The negation is built as 0 - x and covers only the first product, so -2*3+4
                // becomes (0-(2*3))+4 = -2.
                result = new CombinedValue(new NumberNode(0, 1), result, Operations[StatusCode.StatusTimeout]);
            }

            // ErrCode31 selects addition and ErrCode32 subtraction; each new operand wraps the
            // tree built so far, which makes the chain left-associative, e.g. 5-2-1 = (5-2)-1 = 2.
            while ((tokenizer.Current.Type ==
                    ErrorKind.ErrCode31) ||
                   (tokenizer.Current.Type ==
                    ErrorKind.ErrCode32))
            {
                LongBinaryOperator operation;
                if (tokenizer.Current.Type ==
                    ErrorKind.ErrCode31)
                {
                    operation = Operations[StatusCode.StatusError];
                }
                else
                {
                    operation = Operations[StatusCode.StatusTimeout];
                }

                tokenizer.Advance();
                var operand = ParseProduct(tokenizer, variables);
                if (operand == null)
                {
                    return null;
                }

                result = new CombinedValue(result,
                    operand,
                    operation);
            }
            return result;
        }

        private static IVfsValue ParseProduct(
            Tokenizer tokenizer,
            System.Collections.Generic.Dictionary<string, long> variables)
        {
            var result = ParsePrimary(tokenizer,
                    variables);
            if (result == null)
            {
                return null;
            }

            // ErrCode33 tokens chain multiplications left to right, so 2*3*4 becomes (2*3)*4;
            // because ParseSum calls this for each operand, 1+2*3 gives 1+(2*3) = 7.
            while (tokenizer.Current.Type ==
                   ErrorKind.ErrCode33)
            {
                tokenizer.Advance();
                var operand = ParsePrimary(tokenizer,
                        variables);
                if (operand == null)
                {
                    return null;
                }

                var multiply = Operations[StatusCode.StatusAborted];

                result = new CombinedValue(result,
                    operand,
                    multiply);
            }
            return result;
        }

        private static IVfsValue ParsePrimary(
            Tokenizer tokenizer,
            System.Collections.Generic.Dictionary<string, long> variables)
        {
            var tokenType = tokenizer.Current.Type;
            switch (tokenType)
            {
                // Token types that match none of the four cases fall through to the final return
                // null, which ends the parse.
                case ErrorKind.ErrCode20:
                {
                    // The type check and the cast must agree: a token marked ErrCode20 that is not
                    // a LiteralStatement yields null and is not consumed.
                    var literal = tokenizer.Current as LiteralStatement;
                    if (literal == null)
                    {
                        return null;
                    }

                    // The node is built before Advance because it reads its text from the current
                    // token.
                    var stringNode = new StringNode(literal
                        .String);
                    tokenizer.Advance();
                    return stringNode;
                }

                case ErrorKind.ErrCode40:
                {
                    tokenizer.Advance();
                    // The inner call resets precedence, so (1+2)*3 multiplies the grouped sum and
                    // a comparison may appear inside the group.
                    var inner = ParseExpression(tokenizer,
                        variables);
                    if (inner == null)
                    {
                        return null;
                    }

                    // After the inner expression the token must be ErrCode41; otherwise parsing
                    // fails with that token still current.
                    if (tokenizer.Current.Type !=
                        ErrorKind.ErrCode41)
                    {
                        return null;
                    }

                    tokenizer.Advance();
                    return inner;
                }

                case ErrorKind.ErrCode1:
                {
                    var valueToken = tokenizer.Current as ValueStatement;
                    if (valueToken == null)
                    {
                        return null;
                    }

                    // Value and size are copied from the current token before Advance moves past
                    // it.
                    var numberNode = new NumberNode(valueToken.Value,
                        valueToken.Size);
                    tokenizer.Advance();
                    return numberNode;
                }

                case ErrorKind.ErrNone:
                {
                    var textToken = tokenizer.Current as TextStatement;
                    if (textToken == null)
                    {
                        return null;
                    }

                    tokenizer.Advance();
                    // Only the name is captured here; the value is looked up in variables when the
                    // node is first evaluated, so an unknown name does not fail the parse.
                    return new VariableNode(textToken.Str,
                        variables);
                }
            }
            return null;
        }
    }
}
