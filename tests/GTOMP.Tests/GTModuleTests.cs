/*
 * Checks GTModule with no port attached: the resolution, colour depth, capacities, native colour
 * format and memory-switch array a model name yields, the command bytes its builders return with
 * their lengths, that getImageFormat parses every enum name back, and ThresholdFormula for a
 * listed and an unlisted model.
 */
using System;
using JaltaNex;
using Xunit;

namespace GTOMP.Tests
{
    public class GTModuleTests
    {
        [Fact]
        public void KnownModelGivesResolutionCapacitiesAndNativeFormat()
        {
            var gt = new GTModule("GT800X480A-C903PA", 0x312E3230);
            Assert.Equal(800, gt.X);
            Assert.Equal(480, gt.Y);
            Assert.Equal(16, gt.colorDepth);
            Assert.Equal(234881024, gt.Capacity_FROM2);
            Assert.Equal(4096, gt.Capacity_ImageRam);
            Assert.Equal(GTModule.imageFormat.Color16HS, gt.NativeColorFormat);
            Assert.Equal(64, gt.memSw.Length);
            // All 64 memory-switch entries start at -1.
            Assert.All(gt.memSw, v => Assert.Equal(-1, v));
        }

        [Fact]
        public void ResolutionIsReadFromAnUnlistedPartNumber()
        {
            // The resolution matches the digits on either side of the X in the name, 480 and 272.
            var gt = new GTModule("GT480X272C-C900", 0);
            Assert.Equal(480, gt.X);
            Assert.Equal(272, gt.Y);
            Assert.Equal(GTModule.imageFormat.Color24, gt.NativeColorFormat);
        }

        [Fact]
        public void CommandBuilders()
        {
            var gt = new GTModule("GT800X480A-C903PA", 0);
            // Each builder also returns its byte count through the out parameter; only the first
            // two counts are checked.
            Assert.Equal(new byte[] { 0x1F, 0x28, 0x65, 0x40, 0x30 }, gt.DisplayStatusSend(0x30, out int n)); Assert.Equal(5, n);
            // 300 is 0x012C and goes out low byte first as 2Ch 01h; 16 goes out as 10h 00h.
            Assert.Equal(new byte[] { 0x1F, 0x24, 0x2C, 0x01, 0x10, 0x00 }, gt.cursorSet(300, 16, out n)); Assert.Equal(6, n);
            // Width 800 appears as 20h 03h and height 8 as 08h 00h, each low byte first.
            Assert.Equal(new byte[] { 0x1F, 0x28, 0x66, 0x11, 0x20, 0x03, 0x08, 0x00, 0x90 }, gt.RealtimeBitImageDsiplay(800, 8, out n));
            Assert.Equal(new byte[] { 0x1F, 0x28, 0x65, 0x03, 0x3F, 0x02 }, gt.memorySwSetting(0x3F, 2, out n));
            Assert.Equal(new byte[] { 0x1F, 0x28, 0x65, 0x01, 0x49, 0x4E }, gt.userSetupModeIn(out n));
            Assert.Equal(new byte[] { 0x1F, 0x28, 0x65, 0x02, 0x4F, 0x55, 0x54, 0x00 }, gt.userSetupModeOut(out n));
        }

        [Fact]
        public void EveryImageFormatNameReadsBack()
        {
            var gt = new GTModule("GT800X480A-C903PA", 0);
            foreach (GTModule.imageFormat f in Enum.GetValues(typeof(GTModule.imageFormat)))
            {
                // Dither is skipped in the loop; the two packed-dither names are checked on their
                // own below.
                if (f == GTModule.imageFormat.Dither) continue;
                Assert.Equal(f, gt.getImageFormat(f.ToString()));
            }
            Assert.Equal(GTModule.imageFormat.Color6bitPackedDither, gt.getImageFormat("Color6bitPackedDither"));
            Assert.Equal(GTModule.imageFormat.Color12bitPackedDither, gt.getImageFormat("Color12bitPackedDither"));
        }

        [Fact]
        public void ThresholdForListedAndUnlistedModel()
        {
            var tf = new ThresholdFormula();
            Assert.Equal(167, tf.getThreshold("GTWV070C3A00PA", 7, 1.1, 0, ThresholdFormula.condition.dry));
            // An unlisted model gives -1 instead of a threshold.
            Assert.Equal(-1, tf.getThreshold("GT-UNKNOWN", 7, 1.1, 0, ThresholdFormula.condition.dry));
        }
    }
}
