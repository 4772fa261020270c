namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Utility methods for working with types in
    /// <see cref="GooglePlayGames.BasicApi"/>.
    /// </summary>
    public class CommonTypesUtil
    {
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            // Only positive status values count as success. Zero and negative values are failures.
            return (int)status > 0;
        }
    }
}
