/*
 * Argument type of the ErrorHandler delegate, holding one private description string.
 */
namespace ExpressionParser
{
    public class NDFAErrorArgs
    {
        private string description;
    } 
}
