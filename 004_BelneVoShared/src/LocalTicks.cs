/*
 * A point on the game clock in .NET ticks (100 ns). Subtracting two points gives the span between
 * them as another LocalTicks, whose TotalSeconds is the whole number of seconds in it.
 */
using System;

namespace BelneVo.Shared
{
    public struct LocalTicks : IEquatable<LocalTicks>, IComparable<LocalTicks>
    {
        public LocalTicks(long ticks)
        {
            Ticks = ticks;
        }

        public long Ticks { get; }

        public long TotalSeconds => Ticks / TimeSpan.TicksPerSecond;

        public LocalTicks Subtract(LocalTicks other) => new LocalTicks(Ticks - other.Ticks);

        public LocalTicks Subtract(TimeSpan span) => new LocalTicks(Ticks - span.Ticks);

        public LocalTicks SubtractSeconds(ulong seconds) => new LocalTicks(Ticks - (long)seconds * TimeSpan.TicksPerSecond);

        public LocalTicks SubtractSeconds(long seconds) => new LocalTicks(Ticks - seconds * TimeSpan.TicksPerSecond);

        public LocalTicks AddSeconds(double seconds) => new LocalTicks(Ticks + (long)(seconds * TimeSpan.TicksPerSecond));

        public bool Equals(LocalTicks other) => Ticks == other.Ticks;

        public override bool Equals(object obj) => obj is LocalTicks other && Equals(other);

        public override int GetHashCode() => Ticks.GetHashCode();

        public int CompareTo(LocalTicks other) => Ticks.CompareTo(other.Ticks);

        public override string ToString() => Ticks.ToString();
    }
}
