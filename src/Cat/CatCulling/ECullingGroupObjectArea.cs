namespace Cat.CatCulling
{
    /// <summary>
    /// Enum to select mode group culling
    /// </summary>
    public enum ECullingGroupObjectArea
    {
        /// <summary>
        /// Selects how the culling group area is defined.
        /// </summary>
        Box,
        Manual
    }
}
