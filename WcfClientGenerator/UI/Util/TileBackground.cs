/*
 * Holds a fixed palette of seven colors, built once in the static constructor. Callers can read
 * one color by index, take the default color (index 0, orange), or enumerate the colors as plain
 * values or as brushes. Count and the valid index range both follow the array length.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media;
using System.Collections.Generic;

namespace WcfClientGenerator.UI.Util
{
  public class TileBackground
	{
    static Color[] colors = null;

    static TileBackground()
    {
      Color orange = Color.FromRgb(0xFF, 0xA5, 0x00);
      Color brown  = Color.FromRgb(0xA5, 0x2A, 0x2A);
      Color pink   = Color.FromRgb(0xFF, 0xC0, 0xCB); 
      Color green  = Color.FromRgb(0x00, 0xFF, 0x00);
      Color blue   = Color.FromRgb(0x00, 0x00, 0xFF);
      Color red    = Color.FromRgb(0xFF, 0x00, 0x00);
      Color teal   = Color.FromRgb(0x00, 0x80, 0x80); 

      colors = new Color[] { orange, brown, pink, green, blue, red, teal };
    }

    public static Color Default
    {
      get { return colors[DefaultColorIndex]; }
    }

    public static int DefaultColorIndex
    {
      get { return 0; }
    }

    public static int Count
    {
      get { return colors.Length; }
    }

    public static IEnumerable<Color> AsEnumerable()
    {
      return colors;
    }

    public static Color GetColor(int index)
    {
      // Valid indices run from 0 to Count-1 (0 to 6). Any other value, including a negative one,
      // throws IndexOutOfRangeException.
      if (index >= 0 && index < colors.Length)
        return colors[index];
      else
        throw new IndexOutOfRangeException();
    }

    public static IEnumerable<Brush> Brushes
    {
      get
      {
        // Select is lazy, so each enumeration creates new SolidColorBrush objects, and two passes
        // give distinct brush instances.
        return colors.Select(c => new SolidColorBrush(c));
      }
    }
  }
}
