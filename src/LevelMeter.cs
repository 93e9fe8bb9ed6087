/*
 * Renders a vertical audio level meter into a bitmap. SetInputLevel converts each input sample to
 * a decibel-based fraction of the height and only raises the current level and peak. DrawMeter
 * lowers both through ApplyDecay by the time elapsed since the previous decay, then repaints the
 * gradient, an overlay above the level and a thin peak bar. Level and peak are shared between
 * these callers under the syncRoot lock, which Initialize and ReleaseBuffers replace or clear
 * together with the bitmap. Initialize must have succeeded before SetInputLevel runs, because both
 * lock on syncRoot.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Drawing.Drawing2D;

public class LevelMeter : IDisposable
{
    /// <summary>
    /// Colour painted over the part of the meter above the current level; it is public and
    /// writable, so a change shows at the next DrawMeter.
    /// </summary>
    public static int OverlayArgb = unchecked((int)0xA8000000);
    private static int peakArgb = unchecked((int)0xFFFF8800);
    /// <summary>
    /// Input magnitude that maps to 0 dB, the top of the meter; SetInputLevel divides by it before
    /// conversion.
    /// </summary>
    private static float inputScale = 2.0f;
    /// <summary>
    /// Lowest decibel value shown; input at or below it draws as an empty meter.
    /// </summary>
    private double floorDb;
    /// <summary>
    /// Share of the height, counted from the bottom, filled by the yellow-to-green gradient; the
    /// rest on top is red-to-yellow.
    /// </summary>
    private double greenFraction;
    /// <summary>
    /// Level and peak are fractions of the height, 0 at the bottom; each Fall value is the seconds
    /// needed to drop a full meter, and each Hold value is the delay after a rise before falling
    /// starts.
    /// </summary>
    private double level;
    private double levelFallSeconds;
    private double levelHoldSeconds;
    private double levelHoldElapsed;
    private double peak;
    private double peakFallSeconds;
    private double peakHoldSeconds;
    private double peakHoldElapsed;
    /// <summary>
    /// Environment.TickCount in milliseconds at the last ApplyDecay, used to measure elapsed time.
    /// </summary>
    private double lastTick;
    private object syncRoot = null;
    private Bitmap bitmap = null;
    public LevelMeter(int width, int height)
    {
        floorDb = -48;
        greenFraction = 0.8;
        level = 0.0;
        levelFallSeconds = 1.0;
        levelHoldSeconds = 0.1;
        levelHoldElapsed = 0.0;
        peak = 0.0;
        peakFallSeconds = 3.0;
        peakHoldSeconds = 0.7;
        peakHoldElapsed = 0.0;
        lastTick = Environment.TickCount;
        // Drawn once the settings that the drawing reads are set.
        Initialize(width, height);
    }
    /// <summary>
    /// Replaces the bitmap and lock object. Returns false if the bitmap cannot be created, for
    /// example with a non-positive size. SetInputLevel and DrawMeter hold the lock object they
    /// took, so a replacement while they run does not make them exit another one.
    /// </summary>
    public Boolean Initialize(int width, int height)
    {
        Boolean result = false;
        try
        {
            ReleaseBuffers();
            syncRoot = new object();
            bitmap = new Bitmap(width, height);
            DrawMeter();
            result = true;
        }
        catch (Exception)
        {
            result = false;
        }
        return result;
    }
    public Boolean ReleaseBuffers()
    {
        Bitmap oldBitmap = bitmap;
        if (oldBitmap != null)
        {
            oldBitmap.Dispose();
            bitmap = null;
        }
        object oldSync = syncRoot;
        if (oldSync != null)
        {
            // A plain object from Initialize does not implement IDisposable, so for it only the
            // reference is cleared.
            IDisposable disposable = oldSync as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            syncRoot = null;
        }
        return true;
    }
    public Boolean SetInputLevel(float input)
    {
        object sync = syncRoot;
        Monitor.Enter(sync);
        // Example: input 1.0 with inputScale 2 gives 0.5, about -6.02 dB, which maps to (48 -
        // 6.02) / 48, about 0.875 of the height.
        double scaled = ToMeterScale(input / ((double)inputScale));
        // Only rises are applied here, and each rise restarts that value's hold time; falls happen
        // only in ApplyDecay.
        if (level < scaled)
        {
            level = scaled;
            levelHoldElapsed = 0;
        }
        if (peak < scaled)
        {
            peak = scaled;
            peakHoldElapsed = 0;
        }
        Monitor.Exit(sync);
        return true;
    }
    public Boolean DrawMeter()
    {
        Boolean result = false;
        try
        {
            object sync = syncRoot;
            // The decay runs under the lock, so that a rise fed meanwhile is not overwritten.
            Monitor.Enter(sync);
            ApplyDecay();
            Monitor.Exit(sync);
            Graphics graphics = Graphics.FromImage(bitmap);
            Color lowTop = Color.Yellow;
            Color lowBottom = Color.Green;
            // With height 100 and greenFraction 0.8, the low gradient spans rows 20 to 100 and the
            // high one rows 0 to 20.
            Rectangle lowGradientArea = (new Rectangle(0, ((int)(bitmap.Height * (1 - greenFraction))), bitmap.Width, ((int)(bitmap.Height * greenFraction))));
            Brush lowBrush = (new LinearGradientBrush(lowGradientArea, lowTop, lowBottom, LinearGradientMode.Vertical));
            Color highBottom = Color.Yellow;
            Rectangle highGradientArea = (new Rectangle(0, 0, bitmap.Width, ((int)(bitmap.Height * (1 - greenFraction)))));
            Brush highBrush = (new LinearGradientBrush(highGradientArea, Color.Red, highBottom, LinearGradientMode.Vertical));
            Rectangle lowArea = (new Rectangle(0, ((int)(bitmap.Height * (1 - greenFraction))), bitmap.Width, ((int)(bitmap.Height * greenFraction))));
            graphics.FillRectangle(lowBrush, lowArea);
            Rectangle highArea = (new Rectangle(0, 0, bitmap.Width, ((int)(bitmap.Height * (1 - greenFraction)))));
            graphics.FillRectangle(highBrush, highArea);
            lowBrush.Dispose();
            highBrush.Dispose();
            Brush overlayBrush = (new SolidBrush(Color.FromArgb(OverlayArgb)));
            Monitor.Enter(sync);
            // The overlay covers from the top down to the level, leaving the gradient visible
            // below it; level 0.875 on a height of 100 leaves 87 rows uncovered.
            int levelHeight = (int)(bitmap.Height * level);
            Monitor.Exit(sync);
            Rectangle overlayArea = (new Rectangle(0, 0, bitmap.Width, bitmap.Height - levelHeight));
            graphics.FillRectangle(overlayBrush, overlayArea);
            overlayBrush.Dispose();
            Brush peakBrush = (new SolidBrush(Color.FromArgb(peakArgb)));
            Monitor.Enter(sync);
            int peakHeight = (int)(bitmap.Height * peak);
            Monitor.Exit(sync);
            // The peak is a 3-pixel bar whose top edge sits peakHeight rows above the bottom.
            Rectangle peakArea = (new Rectangle(0, bitmap.Height - peakHeight, bitmap.Width, 3));
            graphics.FillRectangle(peakBrush, peakArea);
            peakBrush.Dispose();
            graphics.Dispose();
            result = true;
        }
        catch (Exception)
        {
            result = false;
        }
        return result;
    }
    public Bitmap GetBitmap()
    {
        return bitmap;
    }
    private Boolean ApplyDecay()
    {
        double elapsed;
        Boolean result = false;
        try
        {
            double clampedPeak;
            double clampedLevel;
            double newLevel;
            double newPeak;
            double now = Environment.TickCount;
            // Elapsed seconds since the last decay; the first call measures from the tick taken in
            // the constructor.
            elapsed = ((now - lastTick)) / 1000;
            double held = ((levelHoldElapsed + elapsed));
            levelHoldElapsed = held;
            // Once the hold time is exceeded, the whole elapsed time of this interval is applied
            // as a fall, at one full meter per levelFallSeconds, clamped at 0.
            if (held > levelHoldSeconds)
            {
                double levelDrop = (elapsed / levelFallSeconds);
                newLevel = (level - levelDrop);
                if (newLevel < 0)
                {
                    clampedLevel = 0;
                }
                else
                {
                    clampedLevel = newLevel;
                }
                level = clampedLevel;
            }
            held = ((peakHoldElapsed + elapsed));
            peakHoldElapsed = held;
            // Example: with the defaults the peak holds 0.7 s, then drops a third of the height
            // per second, so a full peak empties about 3.7 s after its last rise.
            if (held > peakHoldSeconds)
            {
                double peakDrop = (elapsed / peakFallSeconds);
                newPeak = (peak - peakDrop);
                if (newPeak < 0)
                {
                    clampedPeak = 0;
                }
                else
                {
                    clampedPeak = newPeak;
                }
                peak = clampedPeak;
            }
            lastTick = now;
            result = true;
        }
        catch (Exception)
        {
            result = false;
        }
        return result;
    }
    private double ToMeterScale(double value)
    {
        double result;
        double scaled;
        double range;
        // Subtracting log10(1), which is 0, leaves plain 20·log10 of the magnitude; zero input
        // gives negative infinity, which the clamp turns into 0, while magnitudes above 1 give
        // results above 1, which are not capped.
        double decibels = ((Math.Log10(Math.Abs(value)) - (Math.Log10(Math.Abs(1)))) * 20);
        range = Math.Abs(floorDb);
        scaled = ((range + decibels) / range);
        if (scaled < 0)
        {
            result = 0;
        }
        else
        {
            result = scaled;
        }
        return result;
    }
    protected virtual void DisposeResources(Boolean disposing)
    {
        // Only explicit disposal releases the bitmap; with false nothing is done.
        if (disposing)
        {
            ReleaseBuffers();
        }
    }
    public void Dispose()
    {
        DisposeResources(true);
        GC.SuppressFinalize(this);
    }
}
