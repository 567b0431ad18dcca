/*
 * Checks that the time converter gives the current culture's short time, and that the timing
 * converter maps true to Yellow and false to White. It also checks that both converters reject
 * ConvertBack, so they work in one direction only.
 */
using System;
using System.Globalization;
using Caltrain.View;
using Xunit;

namespace Caltrain.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void ConvertersShowShortTimeAndNextTrainColour()
        {
            DateTime time = new DateTime(2026, 12, 14, 7, 30, 0);
            TimeConverter timeConverter = new TimeConverter();
            TrainTimingColorConverter colorConverter = new TrainTimingColorConverter();

            // Compares against DateTime's own short-time form, so the test passes under any
            // current culture.
            Assert.Equal(time.ToShortTimeString(), timeConverter.Convert(time, typeof(string), null, CultureInfo.CurrentCulture));
            Assert.Equal("Yellow", colorConverter.Convert(true, typeof(string), null, CultureInfo.CurrentCulture));
            Assert.Equal("White", colorConverter.Convert(false, typeof(string), null, CultureInfo.CurrentCulture));
            // ConvertBack throws NotSupportedException for both converters.
            Assert.Throws<NotSupportedException>(() => timeConverter.ConvertBack("07:30", typeof(DateTime), null, CultureInfo.CurrentCulture));
            Assert.Throws<NotSupportedException>(() => colorConverter.ConvertBack("White", typeof(bool), null, CultureInfo.CurrentCulture));
        }
    }
}
