namespace GnyAppBase
{
    class gnyResultCarbonEquationParameters
    {
    }
}
