/*
 * Axes as bit flags that can be combined, so X | Z gives 1 | 4 = 5.
 */
using System;

[Flags]
public enum Axis3
{
	X = 1,
	Y = 2,
	Z = 4
}
