/*
 * Stores a saved map cell with a marker type and a free-text comment.
 */
using System;
using BelneVo.Flibustiers.Common.Api;

namespace Map.Objects
{
    public class Bookmark
    {
        public Point Cell;
        public KingdomMarkerType Index;
        public string Comment;
    }
}
