namespace Map.Objects
{
    /// <summary>
    /// One side of a region: the grid points it runs from and to.
    /// </summary>
    public struct Edge
    {
        public Point From;
        public Point To;
    }
}
