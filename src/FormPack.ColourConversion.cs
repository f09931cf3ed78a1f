/*
 * Converts a buffer of four-byte pixels into one of several compact pixel encodings, appends the
 * encoded bytes to the form's memoryImage buffer at memoryAddress, and returns how many bytes the
 * chosen format takes. The single method colourConv picks a branch by imageFormat. The choices are
 * one-bit monochrome by brightness threshold or Floyd–Steinberg error diffusion, 6-, 12- and
 * 15-bit colour with optional per-channel dithering, a plain 24-bit copy, row-wise run-length
 * packing, or a raw copy of a .bmp file. Most colour branches also write the quantized channels
 * back into srcPixels, so the caller's pixel data shows what the encoding keeps. memoryAddress is
 * shared state: the writing branches advance it by what they store, so a following call continues
 * where this one stopped.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using static JaltaNex.GTModule;

namespace GTOMP
{
    // FormPack.cs  :  Pack screen

    partial class FormPack : Form
    {
        #region Grayscale-color Conversion
        // Grayscale-color Conversion
        int colourConv(imageFormat format, ref Bitmap bmp, int XX, int YY, int stride, ref Byte[] srcPixels, string path)
        {
            // srcPixels holds four bytes per pixel: blue at offset 0, green at 1 and red at 2,
            // with row j starting at stride * j. XX and YY bound the pixels read by the unpacked
            // branches and by every dithering pass. The run-length encoders walk bmp.Width by
            // bmp.Height instead, and the fixed-size formats compute k from bmp as well.
            int i, j, k, bitsLeft, srcindex;
            // The error rows are allocated only by the dithering branches. They hold XX + 2 slots,
            // with pixel x stored at index x + 1, so spreading error to i - 1 and i + 1 never
            // leaves the array at the first or last pixel of a row.
            double[] currenterror = null, nexterror = null;
            double err;
            // newpixel is the bit accumulator in the monochrome branches and the packed 0xRRGGBB
            // value of one pixel in the colour branches.
            int newpixel;
            byte tmp;

            switch (format)
            {
                // Both monochrome formats are handled identically here: one bit per pixel, most
                // significant bit first, set for white.
                case imageFormat.Monochrome:
                case imageFormat.MonochromePacked:
                    // One bit per pixel, with each row rounded up to whole bytes. A 10 by 4 image
                    // gives (10 + 7) / 8 = 2 bytes per row, so k = 8.
                    k = (bmp.Width + 7) / 8 * bmp.Height;
                    // If either buffer is indexed past its end, the IndexOutOfRangeException ends
                    // the whole loop with no message. Bytes already stored stay in memoryImage,
                    // memoryAddress keeps its advanced value, and k is still returned as computed
                    // above.
                    try
                    {
                        for (j = 0; j < YY; j++)
                        {
                            // Each row starts a fresh output byte; bitsLeft counts the pixel slots
                            // still free in it.
                            bitsLeft = 8;
                            newpixel = 0;
                            for (i = 0; i < XX; i++)
                            {
                                // Shifting before adding puts the row's first pixel in bit 7 of
                                // its byte. newpixel is never cleared after a byte is stored:
                                // older bits move above bit 7 and the (Byte) cast drops them.
                                newpixel = newpixel << 1;
                                // Row j begins stride * j bytes into the buffer, whatever XX is.
                                srcindex = i * 4 + stride * j;
                                // Weighted brightness using the 299/587/114 luma weights, compared
                                // with 0x12C * 256 = 76800 out of a maximum of 255 * 1000 =
                                // 255000, which is about 76.8 on a 0 to 255 scale. Pure red gives
                                // 255 * 299 = 76245 and stays black; pure green gives 149685 and
                                // turns white.
                                if (srcPixels[srcindex + 2] * 299 + srcPixels[srcindex + 1] * 587 + srcPixels[srcindex] * 114 > 0x12C * 256)
                                {
                                    // The source pixel is overwritten with pure white or pure
                                    // black so the buffer previews the one-bit result; alpha at
                                    // offset 3 is not touched.
                                    srcPixels[srcindex + 2] = 0xFF;
                                    srcPixels[srcindex + 1] = 0xFF;
                                    srcPixels[srcindex] = 0xFF;
                                    newpixel++;
                                }
                                else
                                {
                                    srcPixels[srcindex + 2] = 0;
                                    srcPixels[srcindex + 1] = 0;
                                    srcPixels[srcindex] = 0;
                                }
                                if (--bitsLeft == 0)
                                {
                                    // The (Byte) cast keeps only the latest eight pixels, the
                                    // first of them in bit 7.
                                    memoryImage[memoryAddress++] = (Byte)newpixel;
                                    bitsLeft = 8;
                                }
                            }
                            // A row whose width is not a multiple of eight leaves a partial byte.
                            // With width 10, two pixels remain and bitsLeft is 6; shifting by 6
                            // moves those two bits into bits 7 and 6 and zero-fills the rest.
                            if (bitsLeft != 8)
                            {
                                memoryImage[memoryAddress++] = (Byte)(newpixel << bitsLeft);
                            }
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                    }
                    break;
                // Same bit packing as above, but each pixel's black-or-white choice uses
                // Floyd–Steinberg error diffusion, so gray areas become patterns of black and
                // white dots.
                case imageFormat.MonochromeDither:
                case imageFormat.MonochromePackedDither:
                    k = (bmp.Width + 7) / 8 * bmp.Height;
                    // currenterror collects the error owed to the row being processed, and
                    // nexterror the error for the row below.
                    currenterror = new double[XX + 2];
                    nexterror = new double[XX + 2];

                    try
                    {
                        for (j = 0; j < YY; j++)
                        {
                            bitsLeft = 8;
                            newpixel = 0;
                            // i runs from 1 so it indexes the error rows directly, while i - 1
                            // addresses the pixel.
                            for (i = 1; i <= XX; i++)
                            {
                                newpixel = newpixel << 1;
                                srcindex = (i - 1) * 4 + stride * j;
                                // Brightness is normalised to 0..1 by dividing by 1000 and then
                                // 255, and any error carried to this pixel is added.
                                err = (srcPixels[srcindex + 2] * 299 + srcPixels[srcindex + 1] * 587 + srcPixels[srcindex] * 114) / 1000.0 / 255.0 + currenterror[i];
                                // A pixel turns white only when its value plus carried error
                                // reaches 1.0. A mid gray of 128 gives about 0.502, stays black,
                                // and all of 0.502 is spread: about 0.220 to the right, 0.094
                                // below-left, 0.157 below and 0.031 below-right.
                                if (err < 1.0)
                                {
                                    srcPixels[srcindex + 2] = 0;
                                    srcPixels[srcindex + 1] = 0;
                                    srcPixels[srcindex] = 0;
                                }
                                else
                                {
                                    srcPixels[srcindex + 2] = 0xFF;
                                    srcPixels[srcindex + 1] = 0xFF;
                                    srcPixels[srcindex] = 0xFF;
                                    newpixel++;
                                    // Subtracting 1 keeps only the overshoot, for example 1.1
                                    // becomes 0.1, so a white pixel passes on just what exceeded
                                    // full brightness.
                                    err--;
                                }
                                // The Floyd–Steinberg weights of 7, 3, 5 and 1 sixteenths sum to
                                // one, so the whole residual goes to the right neighbour and the
                                // three neighbours on the next row.
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;

                                if (--bitsLeft == 0)
                                {
                                    memoryImage[memoryAddress++] = (Byte)newpixel;
                                    bitsLeft = 8;
                                }
                            }
                            // The error spread downward becomes the next row's carry, and the
                            // lower row is cleared, so error never reaches further than one row
                            // down.
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                            // The trailing partial byte is padded with zero bits, as in the
                            // undithered branch.
                            if (bitsLeft != 8)
                            {
                                memoryImage[memoryAddress++] = (Byte)(newpixel << bitsLeft);
                            }
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                    }
                    break;
                // Two bits per channel, one byte per pixel. The dithered variant first requantizes
                // each channel in place. The shared packing loop below then takes the top two bits
                // of whatever srcPixels holds.
                case imageFormat.Color6bit:
                case imageFormat.Color6bitDither:
                    // One byte per pixel: a 10 by 4 image gives k = 40.
                    k = bmp.Width * bmp.Height * 1;
                    if (format == imageFormat.Color6bitDither)
                    {
                        currenterror = new double[XX + 2];
                        nexterror = new double[XX + 2];
                        // Red pass at offset 2 over the whole image. Separate green and blue
                        // passes with the same steps follow.
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 1; i <= XX; i++)
                            {
                                srcindex = (i - 1) * 4 + stride * j;
                                // err0 is this channel's own value on a 0..1 scale; err adds the
                                // error carried in from neighbours.
                                double err0 = (double)srcPixels[srcindex + 2] / 255.0;
                                err = err0 + currenterror[i];

                                // Clamping keeps err * 255 within 0..255, so the byte cast that
                                // follows gets a value a byte can hold.
                                if (err < 0.0)
                                {
                                    err = 0.0;
                                }
                                else if (err > 1.0)
                                {
                                    err = 1.0;
                                }
                                // Truncate to a byte and keep the top two bits, giving levels 0,
                                // 64, 128 or 192. For example, err 0.6 gives 153, which masks to
                                // 128.
                                tmp = (Byte)((Byte)(err * 255.0) & 0xC0);

                                // The residual handed on is the pixel's own value minus the chosen
                                // level; the carried error that decided the level is not part of
                                // it. A value of 153 quantized to 128 leaves 25 / 255, about
                                // 0.098.
                                err = err0 - tmp / 255.0;

                                // The quantized level replaces the channel, so the packing loop
                                // reads it.
                                srcPixels[srcindex + 2] = tmp;
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;
                            }
                            // Each row's downward error becomes the carry for the next row, as in
                            // the monochrome branch.
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                        }
                        // Green pass at offset 1, with the same mask and residual rule as the red
                        // pass.
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 1; i <= XX; i++)
                            {
                                srcindex = (i - 1) * 4 + stride * j;
                                double err0 = (double)srcPixels[srcindex + 1] / 255.0;
                                err = err0 + currenterror[i];

                                if (err < 0.0)
                                {
                                    err = 0.0;
                                }
                                else if (err > 1.0)
                                {
                                    err = 1.0;
                                }
                                tmp = (Byte)((Byte)(err * 255.0) & 0xC0);

                                err = err0 - tmp / 255.0;

                                srcPixels[srcindex + 1] = tmp;
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;
                            }
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                        }
                        // Blue pass at offset 0.
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 1; i <= XX; i++)
                            {
                                srcindex = (i - 1) * 4 + stride * j;
                                double err0 = (double)srcPixels[srcindex] / 255.0;
                                err = err0 + currenterror[i];

                                if (err < 0.0)
                                {
                                    err = 0.0;
                                }
                                // This pass uses a second if instead of else if. A value cannot be
                                // both below 0 and above 1, so the result is the same.
                                if (err > 1.0)
                                {
                                    err = 1.0;
                                }
                                tmp = (Byte)((Byte)(err * 255.0) & 0xC0);

                                err = err0 - tmp / 255.0;

                                srcPixels[srcindex] = tmp;
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;
                            }
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                        }
                    }
                    // Packing loop shared by the plain and dithered 6-bit formats. For the plain
                    // format, the two-bit mask here is the only quantization, a simple truncation.
                    try
                    {
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 0; i < XX; i++)
                            {
                                srcindex = i * 4 + stride * j;
                                // Combines the pixel into 0xRRGGBB so each channel can be picked
                                // out with one mask.
                                newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                                // Each channel's top two bits move into one byte laid out as
                                // 00BBGGRR. For example, R = 0xC0, G = 0x40, B = 0x80 gives 0x03 |
                                // 0x04 | 0x20 = 0x27.
                                newpixel = (newpixel & 0xC00000) >> 22 | (newpixel & 0xC000) >> 12 | (newpixel & 0xC0) >> 2;
                                // One byte per pixel, advancing the shared cursor.
                                memoryImage[memoryAddress++] = (Byte)newpixel;
                                // Preview: only the two kept bits remain. In the dithered format
                                // these channels already hold masked values and are unchanged.
                                srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xC0);
                                srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xC0);
                                srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xC0);
                            }
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                    }
                    break;
                // Four bits per channel, stored in two bytes per pixel. When dithering is chosen,
                // it again runs one pass per channel before the shared packing loop.
                case imageFormat.Color12Bit:
                case imageFormat.Color12BitDither:
                    // Two bytes per pixel: a 10 by 4 image gives k = 80.
                    k = bmp.Width * bmp.Height * 2;
                    if (format == imageFormat.Color12BitDither)
                    {
                        currenterror = new double[XX + 2];
                        nexterror = new double[XX + 2];
                        // Red pass, with the same steps as the 6-bit passes but a four-bit mask.
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 1; i <= XX; i++)
                            {
                                srcindex = (i - 1) * 4 + stride * j;
                                double err0 = (double)srcPixels[srcindex + 2] / 255.0;
                                err = err0 + currenterror[i];

                                if (err < 0.0)
                                {
                                    err = 0.0;
                                }
                                else if (err > 1.0)
                                {
                                    err = 1.0;
                                }
                                // Mask 0xF0 keeps sixteen levels 16 apart. err 0.6 gives 153 and
                                // the level 144, leaving a residual of 9 / 255, about 0.035.
                                tmp = (byte)((byte)(err * 255.0) & 0xF0);

                                err = err0 - tmp / 255.0;

                                srcPixels[srcindex + 2] = tmp;
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;
                            }
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                        }
                        // Green pass at offset 1, with the same 0xF0 mask.
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 1; i <= XX; i++)
                            {
                                srcindex = (i - 1) * 4 + stride * j;
                                double err0 = (double)srcPixels[srcindex + 1] / 255.0;
                                err = err0 + currenterror[i];

                                if (err < 0.0)
                                {
                                    err = 0.0;
                                }
                                else if (err > 1.0)
                                {
                                    err = 1.0;
                                }
                                tmp = (byte)((byte)(err * 255.0) & 0xF0);

                                err = err0 - tmp / 255.0;

                                srcPixels[srcindex + 1] = tmp;
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;
                            }
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                        }
                        // Blue pass at offset 0.
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 1; i <= XX; i++)
                            {
                                srcindex = (i - 1) * 4 + stride * j;
                                double err0 = (double)srcPixels[srcindex] / 255.0;
                                err = err0 + currenterror[i];

                                if (err < 0.0)
                                {
                                    err = 0.0;
                                }
                                if (err > 1.0)
                                {
                                    err = 1.0;
                                }
                                tmp = (byte)((byte)(err * 255.0) & 0xF0);

                                err = err0 - tmp / 255.0;

                                srcPixels[srcindex] = tmp;
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;
                            }
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                        }
                    }
                    try
                    {
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 0; i < XX; i++)
                            {
                                srcindex = i * 4 + stride * j;
                                newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                                // Packs the nibbles as 0x0BGR: red's top nibble goes to bits 3..0,
                                // green's to bits 7..4 and blue's to bits 11..8. R = 0xF0, G =
                                // 0x80, B = 0x10 gives 0xF | 0x80 | 0x100 = 0x18F.
                                newpixel = (newpixel & 0xF00000) >> 20 | (newpixel & 0xF000) >> 8 | (newpixel & 0xF0) << 4;
                                // Stored high byte first, whose top four bits are always zero; the
                                // example becomes 0x01 then 0x8F.
                                memoryImage[memoryAddress++] = (Byte)(newpixel >> 8);
                                memoryImage[memoryAddress++] = (Byte)(newpixel & 0xFF);
                                // Preview keeps the four stored bits of each channel.
                                srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xF0);
                                srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xF0);
                                srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xF0);
                            }
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                    }
                    break;
                // Five bits per channel in a 16-bit word whose top bit is set by the rounding test
                // below. When dithering is chosen, it first quantizes each channel to multiples of
                // 8.
                case imageFormat.Color16:
                case imageFormat.Color16Dither:
                    // Two bytes per pixel, the same as the 12-bit format.
                    k = bmp.Width * bmp.Height * 2;
                    if (format == imageFormat.Color16Dither)
                    {
                        currenterror = new double[XX + 2];
                        nexterror = new double[XX + 2];
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 1; i <= XX; i++)
                            {
                                srcindex = (i - 1) * 4 + stride * j;
                                double err0 = (double)srcPixels[srcindex + 2] / 255.0;
                                err = err0 + currenterror[i];

                                if (err < 0.0)
                                {
                                    err = 0.0;
                                }
                                else if (err > 1.0)
                                {
                                    err = 1.0;
                                }
                                // Mask 0xF8 keeps 32 levels 8 apart: 153 becomes 152 and the
                                // residual is 1 / 255.
                                tmp = (byte)((byte)(err * 255.0) & 0xF8);

                                err = err0 - tmp / 255.0;

                                srcPixels[srcindex + 2] = tmp;
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;
                            }
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                        }
                        // Green pass at offset 1, with the 0xF8 mask.
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 1; i <= XX; i++)
                            {
                                srcindex = (i - 1) * 4 + stride * j;
                                double err0 = (double)srcPixels[srcindex + 1] / 255.0;
                                err = err0 + currenterror[i];

                                if (err < 0.0)
                                {
                                    err = 0.0;
                                }
                                else if (err > 1.0)
                                {
                                    err = 1.0;
                                }
                                tmp = (byte)((byte)(err * 255.0) & 0xF8);

                                err = err0 - tmp / 255.0;

                                srcPixels[srcindex + 1] = tmp;
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;
                            }
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                        }
                        // Blue pass at offset 0.
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 1; i <= XX; i++)
                            {
                                srcindex = (i - 1) * 4 + stride * j;
                                double err0 = (double)srcPixels[srcindex] / 255.0;
                                err = err0 + currenterror[i];

                                if (err < 0.0)
                                {
                                    err = 0.0;
                                }
                                if (err > 1.0)
                                {
                                    err = 1.0;
                                }
                                tmp = (byte)((byte)(err * 255.0) & 0xF8);

                                err = err0 - tmp / 255.0;

                                srcPixels[srcindex] = tmp;
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;
                            }
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                        }
                    }
                    try
                    {
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 0; i < XX; i++)
                            {
                                srcindex = i * 4 + stride * j;
                                newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                                // The low three bits of each channel are what the 5-bit value
                                // drops. Their sum ranges from 0 to 21, and 12 or more sets bit
                                // 15. R = G = 0x7F, B = 0 gives 7 + 7 + 0 = 14, so the bit is set.
                                // After the dithering passes every channel is a multiple of 8, the
                                // sum is 0, and the bit is never set for pixels they covered.
                                if ((newpixel & 7) + ((newpixel >> 8) & 7) + ((newpixel >> 16) & 7) >= 12)
                                {
                                    // Red's top five bits go to bits 4..0, green's to 9..5 and
                                    // blue's to 14..10, with 0x8000 added. White 0xFFFFFF becomes
                                    // 0xFFFF.
                                    newpixel = ((newpixel & 0xF80000) >> 19) | ((newpixel & 0xF800) >> 6) | ((newpixel & 0xF8) << 7) | 0x8000;

                                    srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xF8);
                                    srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xF8);
                                    srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xF8);

                                    // The preview shows the set top bit as 4 added to each
                                    // truncated channel, half the step of 8 between levels; 0xF8 +
                                    // 4 = 0xFC still fits a byte.
                                    srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] + 4);
                                    srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] + 4);
                                    srcPixels[srcindex] = (Byte)(srcPixels[srcindex] + 4);
                                }
                                else
                                {
                                    // Without the bit, the value has the same layout with bit 15
                                    // clear.
                                    newpixel = ((newpixel & 0xF80000) >> 19) | ((newpixel & 0xF800) >> 6) | ((newpixel & 0xF8) << 7);

                                    srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xF8);
                                    srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xF8);
                                    srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xF8);
                                }
                                // Stored high byte first.
                                memoryImage[memoryAddress++] = (Byte)(newpixel >> 8);
                                memoryImage[memoryAddress++] = (Byte)(newpixel & 0xFF);
                            }
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                    }
                    break;
                // Same quantization, dithering, rounding bit and layout as Color16; only the byte
                // order of the stored word differs.
                case imageFormat.Color16HS:
                case imageFormat.Color16HSDither:
                    k = bmp.Width * bmp.Height * 2;
                    if (format == imageFormat.Color16HSDither)
                    {
                        currenterror = new double[XX + 2];
                        nexterror = new double[XX + 2];
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 1; i <= XX; i++)
                            {
                                srcindex = (i - 1) * 4 + stride * j;
                                double err0 = (double)srcPixels[srcindex + 2] / 255.0;
                                err = err0 + currenterror[i];

                                if (err < 0.0)
                                {
                                    err = 0.0;
                                }
                                else if (err > 1.0)
                                {
                                    err = 1.0;
                                }
                                tmp = (byte)((byte)(err * 255.0) & 0xF8);

                                err = err0 - tmp / 255.0;

                                srcPixels[srcindex + 2] = tmp;
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;
                            }
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                        }
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 1; i <= XX; i++)
                            {
                                srcindex = (i - 1) * 4 + stride * j;
                                double err0 = (double)srcPixels[srcindex + 1] / 255.0;
                                err = err0 + currenterror[i];

                                if (err < 0.0)
                                {
                                    err = 0.0;
                                }
                                else if (err > 1.0)
                                {
                                    err = 1.0;
                                }
                                tmp = (byte)((byte)(err * 255.0) & 0xF8);

                                err = err0 - tmp / 255.0;

                                srcPixels[srcindex + 1] = tmp;
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;
                            }
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                        }
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 1; i <= XX; i++)
                            {
                                srcindex = (i - 1) * 4 + stride * j;
                                double err0 = (double)srcPixels[srcindex] / 255.0;
                                err = err0 + currenterror[i];

                                if (err < 0.0)
                                {
                                    err = 0.0;
                                }
                                if (err > 1.0)
                                {
                                    err = 1.0;
                                }
                                tmp = (byte)((byte)(err * 255.0) & 0xF8);

                                err = err0 - tmp / 255.0;

                                srcPixels[srcindex] = tmp;
                                currenterror[i + 1] += err * 7.0 / 16.0;
                                nexterror[i - 1] += err * 3.0 / 16.0;
                                nexterror[i] += err * 5.0 / 16.0;
                                nexterror[i + 1] += err * 1.0 / 16.0;
                            }
                            Array.Copy(nexterror, currenterror, nexterror.Length);
                            Array.Clear(nexterror, 0, nexterror.Length);
                        }
                    }
                    try
                    {
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 0; i < XX; i++)
                            {
                                srcindex = i * 4 + stride * j;
                                newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                                if ((newpixel & 7) + ((newpixel >> 8) & 7) + ((newpixel >> 16) & 7) >= 12)
                                {
                                    newpixel = ((newpixel & 0xF80000) >> 19) | ((newpixel & 0xF800) >> 6) | ((newpixel & 0xF8) << 7) | 0x8000;

                                    srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xF8);
                                    srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xF8);
                                    srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xF8);

                                    srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] + 4);
                                    srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] + 4);
                                    srcPixels[srcindex] = (Byte)(srcPixels[srcindex] + 4);
                                }
                                else
                                {
                                    newpixel = ((newpixel & 0xF80000) >> 19) | ((newpixel & 0xF800) >> 6) | ((newpixel & 0xF8) << 7);

                                    srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xF8);
                                    srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xF8);
                                    srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xF8);
                                }
                                // Low byte first, the reverse of Color16. White with the bit set
                                // is still 0xFF 0xFF, while pure red, 0x001F with a low-bit sum of
                                // 7, stores 0x1F then 0x00.
                                memoryImage[memoryAddress++] = (Byte)(newpixel & 0xFF);
                                memoryImage[memoryAddress++] = (Byte)(newpixel >> 8);
                            }
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                    }
                    break;
                // Three bytes per pixel copied in buffer order blue, green, red. Alpha is dropped
                // and srcPixels is not changed.
                case imageFormat.Color24:
                    k = bmp.Width * bmp.Height * 3;
                    try
                    {
                        for (j = 0; j < YY; j++)
                        {
                            for (i = 0; i < XX; i++)
                            {
                                srcindex = i * 4 + stride * j;
                                memoryImage[memoryAddress++] = srcPixels[srcindex];
                                memoryImage[memoryAddress++] = srcPixels[srcindex + 1];
                                memoryImage[memoryAddress++] = srcPixels[srcindex + 2];
                            }
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                    }
                    break;
                // Ignores the pixel data and copies the bytes of the file at path, headers
                // included, straight into memoryImage.
                case imageFormat.BMPFileFormat:
                    // Compares the text after the last dot, lower-cased, so a name ending in .BMP
                    // passes. A path with no dot makes LastIndexOf return -1, and then the whole
                    // path is compared.
                    if (path.Substring(path.LastIndexOf(".") + 1).ToLower() == "bmp")
                    {
                        try
                        {
                            using (FileStream image = new FileStream(path, FileMode.Open, FileAccess.Read))
                            {
                                // The stored size is the file length cast to int.
                                k = (int)image.Length;
                                try
                                {
                                    // A single Read call at memoryAddress, after which
                                    // memoryAddress moves on by the file length.
                                    image.Read(memoryImage, memoryAddress, k);
                                    memoryAddress += k;
                                }
                                catch (IndexOutOfRangeException)
                                {
                                }
                            }
                        }
                        catch (FileNotFoundException)
                        {
                            // Only a missing file is reported here; k is set to 0 so the call
                            // reports no bytes.
                            MessageBox.Show("Fail to open:" + path, toolCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            k = 0;
                        }
                    }
                    else
                    {
                        // An empty path is passed over without a message, and any other non-bmp
                        // name is reported. Both return 0.
                        if (path != "")
                        {
                            MessageBox.Show("File is not BMP:" + path, toolCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        k = 0;
                    }
                    break;
                // Run-length encodes each row into one-byte entries: the get6bitColor value OR'd
                // with the run count shifted into the top two bits. srcPixels is also masked to
                // two bits per channel for the preview. Rows are scanned right to left and entries
                // are written backwards into buf, so they come out in left-to-right order.
                case imageFormat.Color6bitPacked:
                {
                    k = 0;
                    // One byte per pixel is the most a row can need, since every entry covers at
                    // least one pixel.
                    Byte[] buf = new Byte[bmp.Width];
                    i = 0; j = 0;
                    // Rows and columns here come from bmp.Height and bmp.Width, not YY and XX.
                    for (; j < bmp.Height; j++)
                    {
                        // The rightmost pixel seeds the first run.
                        srcindex = (bmp.Width - 1) * 4 + stride * j;
                        newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                        // Masking happens after newpixel is read, so get6bitColor sees the
                        // unmasked channels.
                        srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xC0);
                        srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xC0);
                        srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xC0);
                        int color = get6bitColor(newpixel);
                        // ptr is the next free slot, counting down from the end of buf; l is the
                        // number of pixels in the pending run.
                        int ptr = bmp.Width - 1;
                        int l = 0;
                        i = bmp.Width - 2;
                        int color2;
                        // Skips left over the run touching the right edge without counting it.
                        // When a different colour appears, that run is written with a count of 0
                        // whatever its length, and the new pixel opens the next run with l = 1.
                        for (; i >= 0; i--)
                        {
                            srcindex = i * 4 + stride * j;
                            newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                            srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xC0);
                            srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xC0);
                            srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xC0);
                            if (color != (color2 = get6bitColor(newpixel)))
                            {
                                buf[ptr--] = (Byte)color;
                                k++;
                                color = color2;
                                l = 1;
                                break;
                            }
                        }
                        // The break left i on the pixel already counted, so this steps past it. If
                        // no break happened, i is already -1 and becomes -2, which skips the next
                        // loop.
                        i--;
                        for (; i >= 0; i--)
                        {
                            srcindex = i * 4 + stride * j;
                            newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                            srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xC0);
                            srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xC0);
                            srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xC0);
                            if (color == (color2 = get6bitColor(newpixel)))
                            {
                                // Two count bits hold at most 3. When a fourth equal pixel
                                // arrives, a full entry of 3 is emitted and this pixel starts a
                                // new run.
                                if (l++ >= 3)
                                {
                                    buf[ptr--] = (Byte)(0xC0 | color);
                                    k++;
                                    l = 1;
                                }
                            }
                            else
                            {
                                // On a colour change, the pending run is written with its count of
                                // 1 to 3, and the new colour starts at 1.
                                buf[ptr--] = (Byte)(l << 6 | color);
                                k++;
                                l = 1;
                                color = color2;
                            }
                        }
                        // Flushes the leftmost run. If the whole row is one colour, l is still 0
                        // and the row becomes a single byte with count 0.
                        buf[ptr] = (Byte)(l << 6 | color);
                        k++;
                        try
                        {
                            // Copies the used tail, from buf[ptr] up to the last byte. For a
                            // width-8 row A A A A A B C C, C is written with count 0, B with 1,
                            // then A with 3 and A with 2. That gives (2,A) (3,A) (1,B) (0,C)
                            // starting at ptr = 4, so Width - ptr = 4 bytes.
                            Array.Copy(buf, ptr, memoryImage, memoryAddress, bmp.Width - ptr);
                            memoryAddress += bmp.Width - ptr;
                        }
                        catch (IndexOutOfRangeException)
                        {
                        }
                    }
                }
                break;
                // Dithers the three channels to two bits in place, with the same passes as
                // Color6bitDither, then run-length encodes with the Color6bitPacked scheme.
                case imageFormat.Color6bitPackedDither:
                {
                    currenterror = new double[XX + 2];
                    nexterror = new double[XX + 2];
                    for (j = 0; j < YY; j++)
                    {
                        for (i = 1; i <= XX; i++)
                        {
                            srcindex = (i - 1) * 4 + stride * j;
                            // Red pass at offset 2; green and blue follow.
                            double err0 = (double)srcPixels[srcindex + 2] / 255.0;
                            err = err0 + currenterror[i];

                            if (err < 0.0)
                            {
                                err = 0.0;
                            }
                            else if (err > 1.0)
                            {
                                err = 1.0;
                            }
                            tmp = (Byte)((Byte)(err * 255.0) & 0xC0);

                            err = err0 - tmp / 255.0;

                            srcPixels[srcindex + 2] = tmp;
                            currenterror[i + 1] += err * 7.0 / 16.0;
                            nexterror[i - 1] += err * 3.0 / 16.0;
                            nexterror[i] += err * 5.0 / 16.0;
                            nexterror[i + 1] += err * 1.0 / 16.0;
                        }
                        Array.Copy(nexterror, currenterror, nexterror.Length);
                        Array.Clear(nexterror, 0, nexterror.Length);
                    }
                    for (j = 0; j < YY; j++)
                    {
                        for (i = 1; i <= XX; i++)
                        {
                            srcindex = (i - 1) * 4 + stride * j;
                            double err0 = (double)srcPixels[srcindex + 1] / 255.0;
                            err = err0 + currenterror[i];

                            if (err < 0.0)
                            {
                                err = 0.0;
                            }
                            else if (err > 1.0)
                            {
                                err = 1.0;
                            }
                            tmp = (Byte)((Byte)(err * 255.0) & 0xC0);

                            err = err0 - tmp / 255.0;

                            srcPixels[srcindex + 1] = tmp;
                            currenterror[i + 1] += err * 7.0 / 16.0;
                            nexterror[i - 1] += err * 3.0 / 16.0;
                            nexterror[i] += err * 5.0 / 16.0;
                            nexterror[i + 1] += err * 1.0 / 16.0;
                        }
                        Array.Copy(nexterror, currenterror, nexterror.Length);
                        Array.Clear(nexterror, 0, nexterror.Length);
                    }
                    for (j = 0; j < YY; j++)
                    {
                        for (i = 1; i <= XX; i++)
                        {
                            srcindex = (i - 1) * 4 + stride * j;
                            double err0 = (double)srcPixels[srcindex] / 255.0;
                            err = err0 + currenterror[i];

                            if (err < 0.0)
                            {
                                err = 0.0;
                            }
                            if (err > 1.0)
                            {
                                err = 1.0;
                            }
                            tmp = (Byte)((Byte)(err * 255.0) & 0xC0);

                            err = err0 - tmp / 255.0;

                            srcPixels[srcindex] = tmp;
                            currenterror[i + 1] += err * 7.0 / 16.0;
                            nexterror[i - 1] += err * 3.0 / 16.0;
                            nexterror[i] += err * 5.0 / 16.0;
                            nexterror[i + 1] += err * 1.0 / 16.0;
                        }
                        Array.Copy(nexterror, currenterror, nexterror.Length);
                        Array.Clear(nexterror, 0, nexterror.Length);
                    }
                    // From here on the code matches the Color6bitPacked encoder. Inside XX by YY
                    // the channels are already masked, so the masking below changes nothing there.
                    k = 0;
                    Byte[] buf = new Byte[bmp.Width];
                    i = 0; j = 0;
                    for (; j < bmp.Height; j++)
                    {
                        srcindex = (bmp.Width - 1) * 4 + stride * j;
                        newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                        srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xC0);
                        srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xC0);
                        srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xC0);
                        int color = get6bitColor(newpixel);
                        int ptr = bmp.Width - 1;
                        int l = 0;
                        i = bmp.Width - 2;
                        int color2;
                        for (; i >= 0; i--)
                        {
                            srcindex = i * 4 + stride * j;
                            newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                            srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xC0);
                            srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xC0);
                            srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xC0);
                            if (color != (color2 = get6bitColor(newpixel)))
                            {
                                buf[ptr--] = (Byte)color;
                                k++;
                                color = color2;
                                l = 1;
                                break;
                            }
                        }
                        i--;
                        for (; i >= 0; i--)
                        {
                            srcindex = i * 4 + stride * j;
                            newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                            srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xC0);
                            srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xC0);
                            srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xC0);
                            if (color == (color2 = get6bitColor(newpixel)))
                            {
                                if (l++ >= 3)
                                {
                                    buf[ptr--] = (Byte)(0xC0 | color);
                                    k++;
                                    l = 1;
                                }
                            }
                            else
                            {
                                buf[ptr--] = (Byte)(l << 6 | color);
                                k++;
                                l = 1;
                                color = color2;
                            }
                        }
                        buf[ptr] = (Byte)(l << 6 | color);
                        k++;
                        try
                        {
                            Array.Copy(buf, ptr, memoryImage, memoryAddress, bmp.Width - ptr);
                            memoryAddress += bmp.Width - ptr;
                        }
                        catch (IndexOutOfRangeException)
                        {
                        }
                    }
                }
                break;
                // Run-length packing with two-byte entries. The first byte holds the run count in
                // its top four bits and the get12bitColor value shifted right by 8 below it; the
                // second byte holds the value's low eight bits. Channels in srcPixels are cut to
                // four bits each for the preview.
                case imageFormat.Color12bitPacked:
                {
                    k = 0;
                    // Two bytes per pixel is the worst case.
                    Byte[] buf = new Byte[bmp.Width * 2];
                    i = 0; j = 0;
                    for (; j < bmp.Height; j++)
                    {
                        srcindex = (bmp.Width - 1) * 4 + stride * j;
                        newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                        srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xF0);
                        srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xF0);
                        srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xF0);
                        int color = get12bitColor(newpixel);
                        // ptr starts at the last byte of buf.
                        int ptr = bmp.Width * 2 - 1;
                        int l = 0;
                        i = bmp.Width - 2;
                        int color2;
                        for (; i >= 0; i--)
                        {
                            srcindex = i * 4 + stride * j;
                            newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                            srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xF0);
                            srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xF0);
                            srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xF0);
                            if (color != (color2 = get12bitColor(newpixel)))
                            {
                                // Written low byte first because buf fills backwards, so in memory
                                // the count byte precedes the low byte. The rightmost run again
                                // gets count 0.
                                buf[ptr--] = (Byte)color;
                                buf[ptr--] = (Byte)(color >> 8);
                                k += 2;
                                color = color2;
                                l = 1;
                                break;
                            }
                        }
                        i--;
                        for (; i >= 0; i--)
                        {
                            srcindex = i * 4 + stride * j;
                            newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                            srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xF0);
                            srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xF0);
                            srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xF0);
                            if (color == (color2 = get12bitColor(newpixel)))
                            {
                                // Four count bits hold up to 15. A sixteenth equal pixel flushes
                                // an entry of 15 (0xF0 in the count nibble) and starts a new run.
                                if (l++ >= 15)
                                {
                                    buf[ptr--] = (Byte)color;
                                    buf[ptr--] = (Byte)(0xF0 | (color >> 8));
                                    k += 2;
                                    l = 1;
                                }
                            }
                            else
                            {
                                // A run ended by a colour change stores its count of 1 to 15.
                                buf[ptr--] = (Byte)color;
                                buf[ptr--] = (Byte)((l << 4) | (color >> 8));
                                k += 2;
                                l = 1;
                                color = color2;
                            }
                        }
                        // The final run; ptr stops on its count byte, which is the first byte
                        // copied.
                        buf[ptr--] = (Byte)color;
                        buf[ptr] = (Byte)((l << 4) | (color >> 8));
                        k += 2;
                        try
                        {
                            // Copies 2 * Width - ptr bytes; a row of one colour yields just two
                            // bytes with count 0.
                            Array.Copy(buf, ptr, memoryImage, memoryAddress, bmp.Width * 2 - ptr);
                            memoryAddress += bmp.Width * 2 - ptr;
                        }
                        catch (IndexOutOfRangeException)
                        {
                        }
                    }
                }
                break;
                // Dithers to four bits per channel with the same passes as Color12BitDither, then
                // encodes like Color12bitPacked.
                case imageFormat.Color12bitPackedDither:
                {
                    currenterror = new double[XX + 2];
                    nexterror = new double[XX + 2];
                    for (j = 0; j < YY; j++)
                    {
                        for (i = 1; i <= XX; i++)
                        {
                            srcindex = (i - 1) * 4 + stride * j;
                            double err0 = (double)srcPixels[srcindex + 2] / 255.0;
                            err = err0 + currenterror[i];

                            if (err < 0.0)
                            {
                                err = 0.0;
                            }
                            else if (err > 1.0)
                            {
                                err = 1.0;
                            }
                            tmp = (byte)((byte)(err * 255.0) & 0xF0);

                            err = err0 - tmp / 255.0;

                            srcPixels[srcindex + 2] = tmp;
                            currenterror[i + 1] += err * 7.0 / 16.0;
                            nexterror[i - 1] += err * 3.0 / 16.0;
                            nexterror[i] += err * 5.0 / 16.0;
                            nexterror[i + 1] += err * 1.0 / 16.0;
                        }
                        Array.Copy(nexterror, currenterror, nexterror.Length);
                        Array.Clear(nexterror, 0, nexterror.Length);
                    }
                    for (j = 0; j < YY; j++)
                    {
                        for (i = 1; i <= XX; i++)
                        {
                            srcindex = (i - 1) * 4 + stride * j;
                            double err0 = (double)srcPixels[srcindex + 1] / 255.0;
                            err = err0 + currenterror[i];

                            if (err < 0.0)
                            {
                                err = 0.0;
                            }
                            else if (err > 1.0)
                            {
                                err = 1.0;
                            }
                            tmp = (byte)((byte)(err * 255.0) & 0xF0);

                            err = err0 - tmp / 255.0;

                            srcPixels[srcindex + 1] = tmp;
                            currenterror[i + 1] += err * 7.0 / 16.0;
                            nexterror[i - 1] += err * 3.0 / 16.0;
                            nexterror[i] += err * 5.0 / 16.0;
                            nexterror[i + 1] += err * 1.0 / 16.0;
                        }
                        Array.Copy(nexterror, currenterror, nexterror.Length);
                        Array.Clear(nexterror, 0, nexterror.Length);
                    }
                    for (j = 0; j < YY; j++)
                    {
                        for (i = 1; i <= XX; i++)
                        {
                            srcindex = (i - 1) * 4 + stride * j;
                            double err0 = (double)srcPixels[srcindex] / 255.0;
                            err = err0 + currenterror[i];

                            if (err < 0.0)
                            {
                                err = 0.0;
                            }
                            if (err > 1.0)
                            {
                                err = 1.0;
                            }
                            tmp = (byte)((byte)(err * 255.0) & 0xF0);

                            err = err0 - tmp / 255.0;

                            srcPixels[srcindex] = tmp;
                            currenterror[i + 1] += err * 7.0 / 16.0;
                            nexterror[i - 1] += err * 3.0 / 16.0;
                            nexterror[i] += err * 5.0 / 16.0;
                            nexterror[i + 1] += err * 1.0 / 16.0;
                        }
                        Array.Copy(nexterror, currenterror, nexterror.Length);
                        Array.Clear(nexterror, 0, nexterror.Length);
                    }
                    // The encoder is the same as Color12bitPacked; pixels inside XX by YY are
                    // already masked.
                    k = 0;
                    Byte[] buf = new Byte[bmp.Width * 2];
                    i = 0; j = 0;
                    for (; j < bmp.Height; j++)
                    {
                        srcindex = (bmp.Width - 1) * 4 + stride * j;
                        newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                        srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xF0);
                        srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xF0);
                        srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xF0);
                        int color = get12bitColor(newpixel);
                        int ptr = bmp.Width * 2 - 1;
                        int l = 0;
                        i = bmp.Width - 2;
                        int color2;
                        for (; i >= 0; i--)
                        {
                            srcindex = i * 4 + stride * j;
                            newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                            srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xF0);
                            srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xF0);
                            srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xF0);
                            if (color != (color2 = get12bitColor(newpixel)))
                            {
                                buf[ptr--] = (Byte)color;
                                buf[ptr--] = (Byte)(color >> 8);
                                k += 2;
                                color = color2;
                                l = 1;
                                break;
                            }
                        }
                        i--;
                        for (; i >= 0; i--)
                        {
                            srcindex = i * 4 + stride * j;
                            newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                            srcPixels[srcindex + 2] = (Byte)(srcPixels[srcindex + 2] & 0xF0);
                            srcPixels[srcindex + 1] = (Byte)(srcPixels[srcindex + 1] & 0xF0);
                            srcPixels[srcindex] = (Byte)(srcPixels[srcindex] & 0xF0);
                            if (color == (color2 = get12bitColor(newpixel)))
                            {
                                if (l++ >= 15)
                                {
                                    buf[ptr--] = (Byte)color;
                                    buf[ptr--] = (Byte)(0xF0 | (color >> 8));
                                    k += 2;
                                    l = 1;
                                }
                            }
                            else
                            {
                                buf[ptr--] = (Byte)color;
                                buf[ptr--] = (Byte)((l << 4) | (color >> 8));
                                k += 2;
                                l = 1;
                                color = color2;
                            }
                        }
                        buf[ptr--] = (Byte)color;
                        buf[ptr] = (Byte)((l << 4) | (color >> 8));
                        k += 2;
                        try
                        {
                            Array.Copy(buf, ptr, memoryImage, memoryAddress, bmp.Width * 2 - ptr);
                            memoryAddress += bmp.Width * 2 - ptr;
                        }
                        catch (IndexOutOfRangeException)
                        {
                        }
                    }
                }
                break;
                // Run-length packing of full 24-bit colours into four-byte entries ordered count,
                // blue, green, red. srcPixels is left as it is and no quantization takes place.
                case imageFormat.Color24Packed:
                {
                    k = 0;
                    // Four bytes per pixel is the worst case.
                    Byte[] buf = new Byte[bmp.Width * 4];
                    i = 0; j = 0;
                    for (; j < bmp.Height; j++)
                    {
                        srcindex = (bmp.Width - 1) * 4 + stride * j;
                        newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                        // The run colour is the whole 0xRRGGBB value, so a difference of one step
                        // in any channel starts a new run.
                        int color = newpixel;
                        int ptr = bmp.Width * 4 - 1;
                        int l = 0;
                        i = bmp.Width - 2;
                        int color2;
                        for (; i >= 0; i--)
                        {
                            srcindex = i * 4 + stride * j;
                            newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                            if (color != (color2 = newpixel))
                            {
                                // Written backwards as red, green, blue and then a count of 0 for
                                // the run touching the right edge.
                                buf[ptr--] = (Byte)(color >> 16);
                                buf[ptr--] = (Byte)(color >> 8);
                                buf[ptr--] = (Byte)color;
                                buf[ptr--] = 0;
                                k += 4;
                                color = color2;
                                l = 1;
                                break;
                            }
                        }
                        i--;
                        for (; i >= 0; i--)
                        {
                            srcindex = i * 4 + stride * j;
                            newpixel = (srcPixels[srcindex + 2] << 16) | (srcPixels[srcindex + 1] << 8) | srcPixels[srcindex];
                            if (color == (color2 = newpixel))
                            {
                                // A count byte holds up to 255. The 256th equal pixel flushes an
                                // entry of 255 and starts a new run.
                                if (l++ >= 255)
                                {
                                    buf[ptr--] = (Byte)(color >> 16);
                                    buf[ptr--] = (Byte)(color >> 8);
                                    buf[ptr--] = (Byte)color;
                                    buf[ptr--] = 255;
                                    k += 4;
                                    l = 1;
                                }
                            }
                            else
                            {
                                buf[ptr--] = (Byte)(color >> 16);
                                buf[ptr--] = (Byte)(color >> 8);
                                buf[ptr--] = (Byte)color;
                                // Pending count of 1 to 255 for a run that ended on a colour
                                // change.
                                buf[ptr--] = (Byte)l;
                                k += 4;
                                l = 1;
                                color = color2;
                            }
                        }
                        // Flushes the leftmost run; a single-colour row becomes one entry with
                        // count 0.
                        buf[ptr--] = (Byte)(color >> 16);
                        buf[ptr--] = (Byte)(color >> 8);
                        buf[ptr--] = (Byte)color;
                        buf[ptr] = (Byte)l;
                        k += 4;
                        try
                        {
                            // For a width-3 row X Y Y, the output is (1,X) (0,Y) from ptr = 4, so
                            // 12 - 4 = 8 bytes are copied.
                            Array.Copy(buf, ptr, memoryImage, memoryAddress, bmp.Width * 4 - ptr);
                            memoryAddress += bmp.Width * 4 - ptr;
                        }
                        catch (IndexOutOfRangeException)
                        {
                        }
                    }
                }
                break;
            // Any other format writes nothing and reports 0 bytes.
            default:
                k = 0;
                break;
            }
            // k is the formula size for fixed-size formats, the running count of emitted bytes for
            // packed ones, the file length for BMP, and 0 for a failed BMP load or an unhandled
            // format.
            return k;
        }
        #endregion
    }

}
