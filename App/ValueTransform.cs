/*
 * Generic delegate that converts one TInput value into a TResult.
 */
namespace App
{
    public delegate TResult ValueTransform<TInput, TResult>(TInput arg);
}
