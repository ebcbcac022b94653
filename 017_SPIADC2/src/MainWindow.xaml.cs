using Ixnorel.MCP3002;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SPIADC2;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
    private MCP3002 myADC;

    public MainWindow()
    {
        InitializeComponent();
        // Setup runs on its own thread so the one-second settle delay does not freeze the window
        // while it opens.
        System.Threading.Thread mythread = new System.Threading.Thread(ADCSetup);
        mythread.Start();
    }

    private void ADCSetup()
    {
        //Activity 3:
        // Configure the ADC on SPI controller SPI2
        myADC = new MCP3002("SPI2", 8000000, 0, false);
        //1000 mili second sleep
        System.Threading.Thread.Sleep(1000);

        //Activity 4:
        //Test the ADC connection is there then display the status on screen
        if (myADC.MCP3002Status())
        {
            // This runs off the UI thread, so the status text must be set through the Dispatcher;
            // setting it directly would throw.
            Application.Current.Dispatcher.Invoke(() => txtStatus.Text = "ADC is Ready");
        }
        else
        {
            Application.Current.Dispatcher.Invoke(() => txtStatus.Text = "ADC is NOT Ready: " + myADC.connectionError);
        }

    }

    //Activity 5:
    //Read Channel 0(A0-GND) and convert to voltage
    private void btnReadChannel0_Click(object sender, RoutedEventArgs e)
    {
        // myADC stays null until the setup thread assigns it, so a click during startup must skip
        // the read.
        if (myADC != null && myADC.MCP3002Status())
        {
            // Raw counts are scaled over 1024 steps of 3.3 V, e.g. 512 gives 512 * 3.3 / 1024 =
            // 1.65.
            txtChannel0Result.Text = Math.Round((myADC.ReadChannel0() * 3.3 / 1024), 2).ToString();
        }
    }

    //Activity 5:
    //Read Channel 1(A1-GND) and convert to voltage
    private void btnReadChannel1_Click(object sender, RoutedEventArgs e)
    {
        if (myADC != null && myADC.MCP3002Status())
        {
            txtChannel1Result.Text = Math.Round((myADC.ReadChannel1() * 3.3 / 1024), 2).ToString();
        }
    }

    //Activity 5
    //Read differential element between
    // + (Ch0 in) - (Ch1 in)
    // combined and convert to voltage
    private void btnCh0PCh1N_Click(object sender, RoutedEventArgs e)
    {
        if (myADC != null && myADC.MCP3002Status())
        {
            txtChannelDiff.Text = Math.Round((myADC.ReadDiff() * 3.3 / 1024), 2).ToString();
        }
    }
}
