// Reads the five sensor and display libraries the way the windows use them, on a board wired
// from the file named by the first argument: dotnet run --project example -- example/board.txt
using System;
using Ixnorel.MCP3002;
using Ixnorel.MPL115A1;
using Ixnorel.SHTC3;
using Ixnorel.SparkFunSerLCD;
using Ixnorel.TMP102;
using Windows.Devices;

Board.Load(args[0]);

var temp = new TMP102("I2C1", false, 0x48);
var humidity = new SHTC3("I2C1", true);
var pressure = new MPL115A1("SPI2", 8000000, 0, true);
var adc = new MCP3002("SPI2", 8000000, 1, true);
var lcd = new SparkFunSerLCD("UART1");

string tempText = Report("TMP102", temp.TMP102Status(), temp.connectionError,
    () => $"{temp.ReadTempC()} C {temp.ReadTempF()} F");
Report("SHTC3", humidity.HTU21DStatus(), humidity.connectionError,
    () => $"{humidity.ReadTempC()} C {humidity.ReadHumidity()} %RH");
string pressureText = Report("MPL115A1", pressure.MPL115A1Status(), pressure.connectionError,
    () => $"{pressure.ReadPressure_kPa()} kPa {pressure.ReadPressure_inHg()} inHg");
Report("MCP3002", adc.MCP3002Status(), adc.connectionError,
    () => $"channel 0 {adc.ReadChannel0()}, channel 1 {adc.ReadChannel1()}, difference {adc.ReadDiff()}");

Report("SparkFunSerLCD", lcd.LCDstatus(), lcd.connectionError, () => "Ready");
if (lcd.LCDstatus())
{
    lcd.LCDWriteStringLine1(tempText);
    lcd.LCDWriteStringLine2(pressureText);
    Console.WriteLine("LCD got: " + BitConverter.ToString(Board.Written("UART1", 0)));
}

// Prints the part's readings, or its NOT Ready status with the reason, and returns the readings
// or "NOT Ready" for the LCD.
static string Report(string part, bool ready, string connectionError, Func<string> read)
{
    string text = ready ? read() : "NOT Ready";
    Console.WriteLine(part + ": " + (ready ? text : text + ": " + connectionError));
    return text;
}
