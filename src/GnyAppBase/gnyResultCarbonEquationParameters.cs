/*
 * Declares an empty internal class that has no members and no behaviour.
 */
namespace GnyAppBase
{
    class gnyResultCarbonEquationParameters
    {
    }
}
