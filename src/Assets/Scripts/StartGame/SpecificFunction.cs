// The channel's feature switches: which QYSpecificFunction features this release has. Plain values: every feature
// on, and not a pirate copy.
public class SpecificFunction
{
    private static SpecificFunction _instance;

    public static SpecificFunction Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SpecificFunction();
            }
            return _instance;
        }
    }

    // The switches as one mask of QYSpecificFunction flags.
    private readonly int functions = ~(int)QYSpecificFunction.Pirate;

    public bool getSpecificFunction(QYSpecificFunction function)
    {
        return (functions & (int)function) != 0;
    }
}
