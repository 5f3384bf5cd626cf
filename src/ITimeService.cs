/*
 * Single-method contract whose GetTime returns a DateTime.
 */
using System;

public interface ITimeService
	{
		DateTime GetTime();
	}
