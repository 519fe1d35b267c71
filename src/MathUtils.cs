public static class MathUtils
{
    /// <summary>
    /// Steps index by dir and wraps the result into 0..length-1, e.g. (3, 2, 1) gives 0 and
    /// (3, 0, -1) gives 2.
    /// </summary>
    public static int CycleIndex(int length, int index, int dir)
    {
        return ((index + dir) % length + length) % length;
    }
}
