/*
 * Lists three SQS stop types, valued 0 to 2 in order.
 */
namespace Safe.Core.Container
{
    public enum SqsTypeValue
    {
        SqsSto,
        SqsSs1,
        SqsSs2
    }
}
