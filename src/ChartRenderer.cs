/*
 * Folds a stream of samples into per-entry upper and lower levels and draws them as vertical
 * strokes into up to three bitmaps. Configure, which the constructor also runs, works out the
 * sample step from the length and block length, picks the layers from the mask, allocates one
 * bitmap per layer and seeds each level list with a single zero entry. AddBlock is then called
 * repeatedly to fold samples into entries. ConfigureRange maps a position range onto entry indexes
 * and hands it to Render, which clears and redraws the chosen layers. Reset releases the pen and
 * bitmaps and nulls all state, so the other methods need a new Configure after it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

public class ChartRenderer : IDisposable
{
    /// <summary>
    /// Length in the same units as the start and end given to ConfigureRange; used only to scale
    /// those positions onto entry indexes.
    /// </summary>
    private long totalLength = 0L;

    /// <summary>
    /// Requested entry count; Render divides it by the width to get entries per pixel column.
    /// </summary>
    private int blockSize = 0;

    /// <summary>
    /// Integer part of the samples-per-entry step; fractionalStep holds the rest, so 1000 samples
    /// over 3 entries gives 333 and 0.333.
    /// </summary>
    private uint wholeStep = 0u;

    private double fractionalStep = 0.0;

    /// <summary>
    /// Enabled layers in the fixed order Bit0, Bit1, Bit2, parallel to layerBitmaps by index.
    /// </summary>
    private List<LevelFlags> layers = null;

    private Bitmap[] layerBitmaps = null;

    private Pen linePen = null;

    private int centerY = 0;

    /// <summary>
    /// Index 0 holds each entry's upper level and index 1 its lower level. secondaryLevels has the
    /// same shape, and both always have equal counts.
    /// </summary>
    private List<float>[] primaryLevels = null;

    private List<float>[] secondaryLevels = null;

    /// <summary>
    /// Samples already folded into the pending entry; reset to zero when a new entry opens.
    /// </summary>
    private ulong processedCount = 0uL;

    /// <summary>
    /// Carried fractional remainder, kept in [0, 1) by subtracting 1 whenever it reaches 1.
    /// </summary>
    private double accumulatedValue = 0.0;

    /// <summary>
    /// Index of the entry receiving samples; it always equals the level lists' count minus one.
    /// </summary>
    private int pendingIndex = 0;

    /// <summary>
    /// Packed ARGB value handed to Color.FromArgb for the line pen.
    /// </summary>
    private static int LineColorArgb = -8684677;


    public ChartRenderer(long length, int blockLength, int width, int height, int layerMask)
    {
        // Configure catches its own exceptions, so construction completes even if setup failed;
        // calling Configure again reports success as a bool.
        Configure(length, blockLength, width, height, layerMask);
    }

    private void ReleaseResources()
    {
        Reset();
    }

    public bool Configure(long length, int blockLength, int width, int height, int layerMask)
    {
        try
        {
            // Reset runs first so a reconfigure disposes the previous pen and bitmaps before new
            // ones are made. An exception later on leaves the fields built only as far as setup
            // got.
            Reset();
            totalLength = length;
            blockSize = blockLength;
            // Samples per level entry, so that a feed of length samples gives blockLength entries.
            double step = (double)length / (double)blockLength;
            wholeStep = (uint)step;
            fractionalStep = step - wholeStep;
            layers = new List<LevelFlags>();
            // Each of the low three mask bits enables one layer; higher bits are ignored, and a
            // mask of 0 gives no layers and no bitmaps.
            if ((layerMask & 1) != 0)
            {
                layers.Add(LevelFlags.Bit0);
            }
            if ((layerMask & 2) != 0)
            {
                layers.Add(LevelFlags.Bit1);
            }
            if ((layerMask & 4) != 0)
            {
                layers.Add(LevelFlags.Bit2);
            }
            layerBitmaps = new Bitmap[layers.Count];
            for (int layerIndex = 0; layerIndex < layers.Count; layerIndex++)
            {
                layerBitmaps[layerIndex] = new Bitmap(width, height);
            }
            Color color = Color.FromArgb(LineColorArgb);
            linePen = new Pen(color);
            // Integer half height, the zero line: height 101 gives 50.
            centerY = height / 2;
            primaryLevels = new List<float>[2];
            secondaryLevels = new List<float>[2];
            for (int levelIndex = 0; levelIndex < 2; levelIndex++)
            {
                primaryLevels[levelIndex] = new List<float>();
                // Every entry starts at 0, so an entry's upper level never falls below 0 and its
                // lower level never rises above 0; each stroke therefore reaches the zero line.
                primaryLevels[levelIndex].Add(0f);
                secondaryLevels[levelIndex] = new List<float>();
                secondaryLevels[levelIndex].Add(0f);
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public bool Reset()
    {
        // Always returns true. Afterwards AddBlock and Render fail with false, while
        // ConfigureRange and GetLayerBitmap throw because they read the nulled lists directly.
        pendingIndex = 0;
        accumulatedValue = 0.0;
        processedCount = 0uL;
        if (secondaryLevels != null)
        {
            for (int i = 0; i < secondaryLevels.Length; i++)
            {
                if (secondaryLevels[i] != null)
                {
                    IDisposable disposable = secondaryLevels[i] as IDisposable;
                    disposable?.Dispose();
                    secondaryLevels[i] = null;
                }
            }
            secondaryLevels = null;
        }
        if (primaryLevels != null)
        {
            for (int j = 0; j < primaryLevels.Length; j++)
            {
                if (primaryLevels[j] != null)
                {
                    IDisposable disposable = primaryLevels[j] as IDisposable;
                    disposable?.Dispose();
                    primaryLevels[j] = null;
                }
            }
            primaryLevels = null;
        }
        centerY = 0;
        // The pen and bitmaps are the only members here that hold drawing resources; disposing
        // them invalidates any bitmap a caller got from GetLayerBitmap or GetLayerBitmaps.
        Pen pen = linePen;
        if (pen != null)
        {
            pen.Dispose();
            linePen = null;
        }
        if (layerBitmaps != null)
        {
            for (int i = 0; i < layerBitmaps.Length; i++)
            {
                IDisposable disposable = layerBitmaps[i];
                disposable?.Dispose();
                layerBitmaps[i] = null;
            }
            layerBitmaps = null;
        }
        if (layers != null)
        {
            IDisposable disposable = layers as IDisposable;
            disposable?.Dispose();
            layers = null;
        }
        fractionalStep = 0.0;
        wholeStep = 0u;
        blockSize = 0;
        totalLength = 0L;
        return true;
    }

    public bool ConfigureRange(long start, long end, int width, int layerMask)
    {
        // Scales positions onto the current entry count using long multiplication before dividing.
        // With 513 entries, totalLength 44100 and start 22050, 513 * 22050 / 44100 = 256.5
        // truncates to 256. It always clears, and it throws if Configure has not succeeded.
        return Render((int)((long)primaryLevels[0].Count * start / totalLength), (int)((long)primaryLevels[0].Count * end / totalLength), width, layerMask, clear: true);
    }

    /// <summary>
    /// Feeds count samples (-1..1) into the level entries, widening the pending entry's upper and
    /// lower level. An entry takes wholeStep samples, and one more each time the carried
    /// fractional steps reach 1: length 44100 over 512 entries gives 86 samples with 68 entries
    /// of 87. Without a secondary channel the primary feeds both. Any exception yields false.
    /// </summary>
    public bool AddBlock(float[] primary, float[] secondary, int count)
    {
        try
        {
            // With no secondary channel, the Bit1 and Bit2 layers end up identical to Bit0.
            if (secondary == null)
            {
                secondary = primary;
            }
            for (int i = 0; i < count; i++)
            {
                // The extra sample is decided by the remainder as it will stand after this entry
                // closes, so with remainder 0.9 and step fraction 0.13 this entry takes wholeStep
                // + 1.
                ulong entryLength = wholeStep + ((accumulatedValue + fractionalStep >= 1.0) ? 1uL : 0uL);
                // The next entry is opened only when a sample arrives for it, so a full feed
                // leaves no empty entry at the end.
                if (processedCount >= entryLength)
                {
                    accumulatedValue += fractionalStep;
                    if (accumulatedValue >= 1.0)
                    {
                        accumulatedValue -= 1.0;
                    }
                    processedCount = 0uL;
                    for (int levelIndex = 0; levelIndex < 2; levelIndex++)
                    {
                        primaryLevels[levelIndex].Add(0f);
                        secondaryLevels[levelIndex].Add(0f);
                    }
                    pendingIndex++;
                }
                // Samples are read by index up to count, so arrays shorter than count throw. That
                // is caught as false, but the samples before the failing index are already folded
                // in.
                primaryLevels[0][pendingIndex] = Max(primaryLevels[0][pendingIndex], primary[i]);
                primaryLevels[1][pendingIndex] = Min(primaryLevels[1][pendingIndex], primary[i]);
                secondaryLevels[0][pendingIndex] = Max(secondaryLevels[0][pendingIndex], secondary[i]);
                secondaryLevels[1][pendingIndex] = Min(secondaryLevels[1][pendingIndex], secondary[i]);
                processedCount++;
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public Bitmap GetLayerBitmap(LevelFlags layer)
    {
        Bitmap result = null;
        // Returns null when the layer was not enabled by Configure's mask. The bitmap stays owned
        // by this renderer.
        for (int i = 0; i < layers.Count; i++)
        {
            if (layers[i] == layer)
            {
                result = layerBitmaps[i];
                break;
            }
        }
        return result;
    }

    public Bitmap[] GetLayerBitmaps()
    {
        // Returns the internal array itself, holding the enabled layers in Bit0, Bit1, Bit2 order.
        return layerBitmaps;
    }

    private float Max(float first, float second)
    {
        // Ties return first. A NaN second value is returned, because the comparison is false, and
        // a later real value then replaces a stored NaN.
        return ((double)first >= (double)second) ? first : second;
    }

    private float Min(float first, float second)
    {
        return ((double)first <= (double)second) ? first : second;
    }

    private bool Render(int first, int last, int width, int layerMask, bool clear)
    {
        bool result = false;
        try
        {
            List<Point>[] points = new List<Point>[layers.Count];
            for (int layerIndex = 0; layerIndex < layers.Count; layerIndex++)
            {
                points[layerIndex] = new List<Point>();
                // Only layers selected by this call's mask are wiped to transparent; the others
                // keep their earlier drawing.
                if (clear)
                {
                    switch (layers[layerIndex])
                    {
                        case LevelFlags.Bit0:
                            if ((layerMask & 1) != 0)
                            {
                                Graphics graphics = Graphics.FromImage(layerBitmaps[layerIndex]);
                                graphics.Clear(Color.Transparent);
                                if (graphics != null)
                                {
                                    graphics.Dispose();
                                    graphics = null;
                                }
                            }
                            break;
                        case LevelFlags.Bit1:
                            if ((layerMask & 2) != 0)
                            {
                                Graphics graphics = Graphics.FromImage(layerBitmaps[layerIndex]);
                                graphics.Clear(Color.Transparent);
                                if (graphics != null)
                                {
                                    graphics.Dispose();
                                    graphics = null;
                                }
                            }
                            break;
                        case LevelFlags.Bit2:
                            if ((layerMask & 4) != 0)
                            {
                                Graphics graphics = Graphics.FromImage(layerBitmaps[layerIndex]);
                                graphics.Clear(Color.Transparent);
                                if (graphics != null)
                                {
                                    graphics.Dispose();
                                    graphics = null;
                                }
                            }
                            break;
                    }
                }
            }
            // Integer division: blockSize 512 over width 200 gives 2 entries per column. A width
            // larger than blockSize gives 0, the division in the loop throws, and the call returns
            // false after the selected layers were already cleared.
            int samplesPerColumn = blockSize / width;
            int[] lastColumns = new int[layers.Count];
            for (int layerIndex = 0; layerIndex < layers.Count; layerIndex++)
            {
                lastColumns[layerIndex] = -1;
            }
            // The range is inclusive on both ends and cut at the last existing entry.
            for (int entryIndex = first; entryIndex <= last && entryIndex < primaryLevels[0].Count; entryIndex++)
            {
                for (int layerIndex = 0; layerIndex < layers.Count; layerIndex++)
                {
                    // A cleared render puts entry "first" at column 0. Otherwise columns count
                    // from entry 0. With first 100 and 8 per column, entries 100..107 land in column
                    // 0 when clearing, and entry 100 lands in column 12 when not.
                    int column = (!clear) ? (entryIndex / samplesPerColumn) : ((entryIndex - first) / samplesPerColumn);
                    switch (layers[layerIndex])
                    {
                        case LevelFlags.Bit0:
                            if ((layerMask & 1) != 0)
                            {
                                // Several entries falling in one column widen that column's
                                // existing pair instead of adding points. The pair's first point
                                // is the top, with the smaller y, and the second is the bottom.
                                if (column == lastColumns[layerIndex] && points[layerIndex].Count >= 2)
                                {
                                    int topIndex = points[layerIndex].Count - 2;
                                    double center = centerY;
                                    // Level 1 maps to y 0 and level -1 to 2 * centerY: with
                                    // centerY 50, level 0.5 gives y 25.
                                    int y = (int)(center - primaryLevels[0][entryIndex] * center);
                                    if (y < points[layerIndex][topIndex].Y)
                                    {
                                        points[layerIndex][topIndex] = new Point(column, y);
                                    }
                                    y = (int)(center - primaryLevels[1][entryIndex] * center);
                                    int bottomIndex = topIndex + 1;
                                    if (y > points[layerIndex][bottomIndex].Y)
                                    {
                                        points[layerIndex][bottomIndex] = new Point(column, y);
                                    }
                                }
                                else
                                {
                                    double center = centerY;
                                    // A new column appends its top then its bottom point, so
                                    // DrawLines later draws a vertical stroke per column joined to
                                    // the next column's top.
                                    points[layerIndex].Add(new Point(column, (int)(center - primaryLevels[0][entryIndex] * center)));
                                    points[layerIndex].Add(new Point(column, (int)(center - primaryLevels[1][entryIndex] * center)));
                                    lastColumns[layerIndex] = column;
                                }
                            }
                            break;
                        case LevelFlags.Bit1:
                            if ((layerMask & 2) != 0)
                            {
                                if (column == lastColumns[layerIndex] && points[layerIndex].Count >= 2)
                                {
                                    int topIndex = points[layerIndex].Count - 2;
                                    double center = centerY;
                                    int y = (int)(center - secondaryLevels[0][entryIndex] * center);
                                    if (y < points[layerIndex][topIndex].Y)
                                    {
                                        points[layerIndex][topIndex] = new Point(column, y);
                                    }
                                    y = (int)(center - secondaryLevels[1][entryIndex] * center);
                                    int bottomIndex = topIndex + 1;
                                    if (y > points[layerIndex][bottomIndex].Y)
                                    {
                                        points[layerIndex][bottomIndex] = new Point(column, y);
                                    }
                                }
                                else
                                {
                                    double center = centerY;
                                    points[layerIndex].Add(new Point(column, (int)(center - secondaryLevels[0][entryIndex] * center)));
                                    points[layerIndex].Add(new Point(column, (int)(center - secondaryLevels[1][entryIndex] * center)));
                                    lastColumns[layerIndex] = column;
                                }
                            }
                            break;
                        case LevelFlags.Bit2:
                            if ((layerMask & 4) != 0)
                            {
                                if (column == lastColumns[layerIndex] && points[layerIndex].Count >= 2)
                                {
                                    int topIndex = points[layerIndex].Count - 2;
                                    double center = centerY;
                                    // This layer merges both channels, taking the higher upper
                                    // level and the lower lower level of the two.
                                    int y = (int)(center - Max(primaryLevels[0][entryIndex], secondaryLevels[0][entryIndex]) * center);
                                    if (y < points[layerIndex][topIndex].Y)
                                    {
                                        points[layerIndex][topIndex] = new Point(column, y);
                                    }
                                    y = (int)(center - Min(primaryLevels[1][entryIndex], secondaryLevels[1][entryIndex]) * center);
                                    int bottomIndex = topIndex + 1;
                                    if (y > points[layerIndex][bottomIndex].Y)
                                    {
                                        points[layerIndex][bottomIndex] = new Point(column, y);
                                    }
                                }
                                else
                                {
                                    double center = centerY;
                                    points[layerIndex].Add(new Point(column, (int)(center - Max(primaryLevels[0][entryIndex], secondaryLevels[0][entryIndex]) * center)));
                                    points[layerIndex].Add(new Point(column, (int)(center - Min(primaryLevels[1][entryIndex], secondaryLevels[1][entryIndex]) * center)));
                                    lastColumns[layerIndex] = column;
                                }
                            }
                            break;
                    }
                }
            }
            for (int layerIndex = 0; layerIndex < layers.Count; layerIndex++)
            {
                // A layer is drawn only if its flag shares one of the low three bits with
                // layerMask. That is the same test that decided whether points were collected for
                // it. Points are added in pairs, so a list is either empty or has at least two
                // points; an empty one (a range past the last entry) draws nothing.
                if ((((int)layers[layerIndex] & layerMask & 1) != 0 || ((int)layers[layerIndex] & layerMask & 2) != 0 || ((int)layers[layerIndex] & layerMask & 4) != 0) && points[layerIndex].Count > 0)
                {
                    Graphics graphics = Graphics.FromImage(layerBitmaps[layerIndex]);
                    // One polyline per layer, drawn with the shared pen over whatever the bitmap
                    // already holds.
                    graphics.DrawLines(linePen, points[layerIndex].ToArray());
                    if (graphics != null)
                    {
                        graphics.Dispose();
                        graphics = null;
                    }
                }
            }
            if (points != null)
            {
                for (int layerIndex = 0; layerIndex < points.Length; layerIndex++)
                {
                    if (points[layerIndex] != null)
                    {
                        IDisposable disposable = points[layerIndex] as IDisposable;
                        disposable?.Dispose();
                        points[layerIndex] = null;
                    }
                }
                points = null;
            }
            result = true;
        }
        catch (Exception)
        {
            result = false;
        }
        return result;
    }

    protected virtual void Dispose(bool disposing)
    {
        // Only the disposing path releases anything; with disposing false nothing is done.
        if (disposing)
        {
            Reset();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
