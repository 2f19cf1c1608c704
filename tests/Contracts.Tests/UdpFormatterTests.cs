using System;
using System.IO;
using Lanlafen.DORSANEX.Contracts;
using Xunit;

namespace Contracts.Tests;

public class UdpFormatterTests
{
    [Fact]
    public void ValuesOfEveryKindReadBackInOrder()
    {
        var guid = Guid.NewGuid();
        var time = new DateTime(2024, 5, 17, 8, 30, 0, DateTimeKind.Utc);
        object[] values =
        {
            guid, true, (byte) 7, (short) -3, 42, 1234567890123L, 3.5f, 2.25d, 12.345m, time,
            TimeSpan.FromMinutes(90), "Привет", string.Empty, null, new[] { 1, 2, 3 },
            new[] { "a", null, "" }, new[] { time }
        };
        var buffer = new byte[4096];
        var written = 0;
        foreach (var value in values)
            UdpFormatter.Serialize(value, buffer, ref written);

        var read = 0;
        foreach (var expected in values)
            Assert.Equal(expected, UdpFormatter.Deserialize(buffer, ref read));
        Assert.Equal(written, read);
    }

    [Fact]
    public void ExceptionsAndOversizedItemsComeBackAsErrorsWithoutLosingThePlace()
    {
        var buffer = new byte[4096];
        var written = 0;
        UdpFormatter.Serialize(new TimeoutException("no answer"), buffer, ref written);
        UdpFormatter.Serialize(new string('x', 3000), buffer, ref written);
        UdpFormatter.Serialize(new long[300], buffer, ref written);
        UdpFormatter.Serialize(5, buffer, ref written);

        var read = 0;
        var error = Assert.IsType<Exception>(UdpFormatter.Deserialize(buffer, ref read));
        Assert.Equal("System.TimeoutException: no answer", error.Message);
        Assert.Throws<InvalidDataException>(() => UdpFormatter.Deserialize<string>(buffer, ref read));
        Assert.IsType<InvalidDataException>(UdpFormatter.Deserialize(buffer, ref read));
        Assert.Equal(5, UdpFormatter.Deserialize<int>(buffer, ref read));
        Assert.Equal(written, read);
    }
}
