/*
 * Draws a non-negative integer as seven-segment digits made of Gizmos lines, so it only renders
 * inside gizmo drawing callbacks. DrawNumber counts the digits and then draws from the rightmost
 * digit leftward. Each digit is looked up in a table of segment bitmasks that drawDigit tests bit
 * by bit.
 */
using System;
using UnityEngine;

// VERY VERY basic implementation, do not use it for big numbers (> ~range.max 99999)
// just use it for singled digit or maybe double digit
internal class SevenSegmentDisplay
{

	/// <summary>
	/// The index is the digit 0 to 9, and the bits of each entry select segments as tested in
	/// drawDigit.
	/// </summary>
	private static int[] _registers = new int[] {
		Convert.ToInt32("1111101",2),
		Convert.ToInt32("1010000",2),
		Convert.ToInt32("0110111",2),
		Convert.ToInt32("1010111",2),
		Convert.ToInt32("1011010",2),
		Convert.ToInt32("1001111",2),
		Convert.ToInt32("1101111",2),
		Convert.ToInt32("1010001",2),
		Convert.ToInt32("1111111",2),
		Convert.ToInt32("1011111",2)
	};

	public static void DrawNumber(float x, float y, int value, float digitWidth)
	{
		int size = 1;
		// Counts the decimal digits: 345 gives 3, and 0 gives 1.
		for (int tempValue = value; tempValue >= 10; tempValue = tempValue / 10)
		{
			size += 1;
		}
			
        // Digits are placed one width apart, starting from x plus half the total width and moving
        // left. Three digits of width 1 from x = 0 are drawn at 1.5, 0.5 and -0.5.
        x += ((float)size) * digitWidth / 2f;
		for (int s = 0; s < size; s++)
		{
			// Drawing at 0.8 of the slot width leaves a gap between neighbouring digits.
			drawDigit(x, y, value, digitWidth * 0.8f);
			value = value / 10;
			x -= digitWidth;
		}
	}
	
	private static void drawDigit(float x, float y, int value, float digitWidth)
	{
		value = value % 10;
		// registromuchtron holds the segment mask for the last decimal digit of value.
		int registromuchtron = _registers[value];
		
		float halfDigitWidth = (digitWidth / 2f);
		// A digit is twice as tall as it is wide, with the middle line one width above y.
		float digitHeightTwo = 2f * digitWidth;
		float digitHeightOne = digitWidth;
		
		// TOP LINE
		if ((registromuchtron & 1) != 0)
			Gizmos.DrawLine(new Vector3(x - halfDigitWidth, y + digitHeightTwo, 0), new Vector3(x + halfDigitWidth, y + digitHeightTwo, 0));
		
		// MIDDLE LINE
		if ((registromuchtron & 2) != 0)
			Gizmos.DrawLine(new Vector3(x - halfDigitWidth, y + digitHeightOne, 0), new Vector3(x + halfDigitWidth, y + digitHeightOne, 0));
		
		// BOTTOM LINE
		if ((registromuchtron & 4) != 0)
			Gizmos.DrawLine(new Vector3(x - halfDigitWidth, y, 0), new Vector3(x + halfDigitWidth, y, 0));
		
		// TOP LEFT
		if ((registromuchtron & 8) != 0)
			Gizmos.DrawLine(new Vector3(x - halfDigitWidth, y + digitHeightOne, 0), new Vector3(x - halfDigitWidth, y + digitHeightTwo, 0));
		
		// TOP RIGHT
		if ((registromuchtron & 16) != 0)
			Gizmos.DrawLine(new Vector3(x + halfDigitWidth, y + digitHeightOne, 0), new Vector3(x + halfDigitWidth, y + digitHeightTwo, 0));

		// BOTTOM LEFT
		if ((registromuchtron & 32) != 0)
			Gizmos.DrawLine(new Vector3(x - halfDigitWidth, y + digitHeightOne, 0), new Vector3(x - halfDigitWidth, y, 0));

		// BOTTOM RIGHT
		if ((registromuchtron & 64) != 0)
			Gizmos.DrawLine(new Vector3(x + halfDigitWidth, y + digitHeightOne, 0), new Vector3(x + halfDigitWidth, y, 0));
	}
}
