using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Telnotro.Campfire
{
    /// <summary>
    /// Parse basestation packets. Call based on DEV type field of the packet
    /// </summary>
    class Packet
    {
        /// <summary>
        /// Based on a limited criteria, see if this is a repeat of the same channel or a new channel type for Y axis
        /// </summary>
        protected static void TryAddPointToPlot(CampfireForm f, DateTime time, ulong serial, string matchName, string unit, double value, int type, string source)
        {
            TableLayoutPanel table;
            // Type 0 plots go to the per-unit table; any other type goes to the per-node table.
            if (type == 0)
            {
                table = f.unitTLP;
            } else
            {
                table = f.nodeTLP;
            }

            bool found = false;
            // The decimal serial string is the key used for sensor label lookups.
            string serialNumber = string.Format("{0}", serial);
            // Now search for matchName against looking for same view name
            for (int i = 0; i < table.Controls.Count; i++)
            {
                if (table.Controls[i] is Telnotro.Campfire.PlotControl)
                {
                    Telnotro.Campfire.PlotControl plotCtrl = (Telnotro.Campfire.PlotControl)table.Controls[i];
                    // Every matching control is handled, not just the first.
                    if (plotCtrl.plotViewState.view.GetName() == matchName)
                    {
                        // A node view whose sensor label has changed is replaced by a new control.
                        // The existing points are copied over, then the new point is added.
                        if ((f.SensorLabel(serialNumber) != "<none>") && 
                            (string.Compare(f.SensorLabel(serialNumber), plotCtrl.Label) != 0)&&
                            (type == 1)
                            )
                        {
                            // we have a name for this 'node' - tab exists with name, but is not the right name - must create new tab
                            Telnotro.Campfire.PlotControl newplotCtrl = new Telnotro.Campfire.PlotControl();
                            
                            //Just use the sensor number so if e.g. past 2nd or 3rd from same degree F sensor
                            if (type == 1)
                            {
                                newplotCtrl.plotViewState.view = Telnotro.Graphing.ULGGraphMaker.BuildView(f.SensorLabel(matchName), true);
                            }
                            else
                            {
                                newplotCtrl.plotViewState.view = Telnotro.Graphing.ULGGraphMaker.BuildView(matchName, true);
                            }
                            newplotCtrl.plotViewState.view.SetName(matchName);
                            // Points are copied before the new one is added, so history keeps its
                            // order.
                            Telnotro.Graphing.ULGGraphMaker.CopyPoints(plotCtrl.plotViewState.view, newplotCtrl.plotViewState.view);
                            Telnotro.Graphing.ULGGraphMaker.AddPointToView(serial, Telnotro.Graphing.ULGHelp.DateTimeToDouble(time), value, unit, newplotCtrl.plotViewState.view, source, f.SensorLabel(serialNumber));
                            newplotCtrl.Dock = DockStyle.Fill;
                            newplotCtrl.Label = f.SensorLabel(matchName);
                            // Adding and removing inside one suspended layout avoids laying out
                            // the table twice.
                            table.SuspendLayout();
                            table.Controls.Add(newplotCtrl);
                            // The new control takes the old one's slot i, so the loop goes on with
                            // the next control and does not meet the new one again.
                            table.Controls.SetChildIndex(newplotCtrl, i);
                            table.Controls.Remove(plotCtrl);
                            table.ResumeLayout();
                        }
                        else
                        {
                            Telnotro.Graphing.ULGGraphMaker.AddPointToView(serial, Telnotro.Graphing.ULGHelp.DateTimeToDouble(time), value, unit, plotCtrl.plotViewState.view, source, f.SensorLabel(serialNumber));
                            plotCtrl.REFRESH();
                        }
                        found = true;
                    }
                }
            }

            //if we have not found this view then we must add it not as a "new" node but have logged data before set to show
            if (!found)
            {
                Telnotro.Campfire.PlotControl plotCtrl = new Telnotro.Campfire.PlotControl();

                if (f.SensorLabel(serialNumber) != "<none>")
                {
                    // Use number in SENSOR_NUMBER part of file, if there is one
                    if (type == 1)
                    {
                        plotCtrl.plotViewState.view = Telnotro.Graphing.ULGGraphMaker.BuildView(f.SensorLabel(matchName), true);
                    }
                    else
                    {
                        plotCtrl.plotViewState.view = Telnotro.Graphing.ULGGraphMaker.BuildView(matchName, true);
                    }

                    plotCtrl.Label = f.SensorLabel(serialNumber);
                }
                else
                    plotCtrl.plotViewState.view = Telnotro.Graphing.ULGGraphMaker.BuildView(matchName, true);
                    
                plotCtrl.plotViewState.view.SetName(matchName);
                Telnotro.Graphing.ULGGraphMaker.AddPointToView(serial, Telnotro.Graphing.ULGHelp.DateTimeToDouble(time), value, unit, plotCtrl.plotViewState.view, source, f.SensorLabel(serialNumber));
                plotCtrl.Dock = DockStyle.Fill;
                table.SuspendLayout();
                table.Controls.Add(plotCtrl);
                table.ResumeLayout();
            }
            
        }


        /// <summary>
        /// Returns true when the packet is consumed or ignored, and false only for debug echoes,
        /// which are written to the USB log.
        /// </summary>
        public static bool RoutePacket(CampfireForm f, UsbLibrary.UsbHidPort foundHid, System.Collections.ArrayList pktAL, byte[] inPkt, System.DateTime rcvTime)
        {
            // Return true if packet handled, false if the packet was unknown or debug type actually
            
            if (foundHid.VendorId != (int)RCV_VID.TELNOTRO_VID)
                return true;

            switch (foundHid.ProductId)
            {
                case (int)RCV_PID.SS_RECEIVER:
                case (int)RCV_PID.SN_RECEIVER:
                    break;
                default:
                    return true;
            }

            // Header layout: [1] command, [2] subtype, [3] block number from 1, [4] block count,
            // [5] size or echo field.
            byte cmdByte = inPkt[1];

            byte subType = inPkt[2];

            byte pktNum = inPkt[3];
            byte totalPkts = inPkt[4];
            byte totalSize = inPkt[5];
            byte[] workingPkt=null;

            // Command packets only one block: pass these through to network status form
            if (cmdByte != (byte)Telnotro.Campfire.Comm_Ser.Commands.COMMAND_NONE)
            {
                System.Console.WriteLine("Command reponses aren't parsed but saved in a last command buffer.");
                // Refresh the airtime that the base station has available
                if ((cmdByte == (byte)Telnotro.Campfire.Comm_Ser.Commands.COMMAND_NW_STATUS) &&
                    (totalSize == 6))
                {
                    NetworkStatusForm nwForm = new NetworkStatusForm();
                    nwForm.Show();
                    // The upper nibble of byte 9 plus 11 gives the channel, so nibble 0 is channel
                    // 11. The id is a 12-bit value from the lower nibble of byte 9 and byte 10.
                    int channel = ((inPkt[9] & 0xf0) >> 4) + 11;
                    int id = ((inPkt[9] & 0x0f) << 8) + inPkt[10];
                    nwForm.StatusLV.Items[(int)(NetworkStatusForm.Values.CHANNEL_NETID)].SubItems[1].Text = "Channel: " + Convert.ToString(channel) +
                        " Unique Id: " + Convert.ToString(id);
                    nwForm.StatusLV.Items[(int)(NetworkStatusForm.Values.AIR_UTIL)].SubItems[1].Text = Convert.ToString(inPkt[15])+"%";

                }
                return true;
            }

            // Handle multipacket collection here
            DateTime loggerTime = DateTime.UtcNow + CampfireForm.LocalTZOffset;            
            // Block numbers start at 1 and cannot exceed the count; bad headers are dropped
            // without resetting the buffer.
            if ((pktNum == 0) || (totalPkts == 0) || (pktNum > totalPkts))
            {
                // report error and return
                System.Console.WriteLine("INVALID BLOCK NUMBER @" + loggerTime.ToString("yyyy.MM.dd hh:mm:ss.fff"));
                return true;
            }

            // The first block must carry the normal echo size, otherwise the whole sequence is
            // ignored.
            if ((pktNum == 1) && (totalSize != (byte)Comm_Ser.Echos.ECHO_NORMAL))
            {
                System.Console.WriteLine("ASYNC Command reponses aren't parsed");
                return true;
            }

            if (pktNum == 1)
            {
                // The first block resets the assembly buffer, so a sequence left incomplete is
                // discarded.
                pktAL.Clear();
                
                // take last total size worth of bytes - otherwise this is a command echo packet
                byte[] workingArr = new byte[inPkt.Length - 6];
                for (int i = 6; i < inPkt.Length; i++)
                    workingArr[i - 6] = inPkt[i];
                pktAL.AddRange(workingArr);
                
            }

            if (pktNum > 1)
            {
                byte[] workingArr = new byte[inPkt.Length - 5];
                for (int i = 5; i < inPkt.Length; i++)
                    workingArr[i - 5] = inPkt[i];
                pktAL.AddRange(workingArr);
            }

            //after copying all the packets copy to local variable array
            if (pktNum == totalPkts)
            {
                // Assembly completes only on the last numbered block; blocks that arrive out of
                // order are not detected.
                workingPkt = (byte[])pktAL.ToArray(typeof(Byte));

                if (subType == (byte)Comm_Ser.Echos.ECHO_NORMAL)
                {
                    if (foundHid.ProductId == (int)RCV_PID.SS_RECEIVER)
                    {
                        // Have a monolithic packet - could contain more than one payload - just save here
                        // and parse in parloop to unpack a truely giant packet - ergo each call individual packet
                        // with the length byte in front of each one
                        if (workingPkt.Length == 0)
                            return true;

                        byte outerSize = workingPkt[0];
                        byte innerSize = 0;
                        // The outer length byte can exceed the data, so it is clamped to the
                        // buffer length.
                        int outerLimit = Math.Min(outerSize, workingPkt.Length);

                        for (int i = 1; i < outerLimit; ) //always link to i++!
                        {
                            innerSize = workingPkt[i];
                            // Each inner record is [size][size bytes]. A record that would run
                            // past the buffer stops parsing of the rest.
                            if (i + innerSize >= workingPkt.Length)
                            {
                                System.Console.WriteLine("INVALID PAYLOAD LENGTH @" + loggerTime.ToString("yyyy.MM.dd hh:mm:ss.fff"));
                                break;
                            }
                            byte[] smallerPayload = new byte[innerSize+1];
                            for (int j = 0; j < innerSize+1; j++)
                                smallerPayload[j] = workingPkt[i + j];
                            PacketSS.Build(smallerPayload, f, rcvTime);
                            // Moves past the size byte and its payload. For example, size 4 at i =
                            // 1 gives the next record at i = 6.
                            i += innerSize +1;
                        }
                    }
                    else if (foundHid.ProductId == (int)RCV_PID.SN_RECEIVER)
                    {
                        PacketSN.Build(workingPkt, f, rcvTime);
                    }
                }                
                // Source Echo and Mobile ECHO
                if(subType == (byte)Comm_Ser.Echos.ECHO_DEBUG)
                {
                    char[] temp = new char[workingPkt.Length];
                    for (int i = 0; i < workingPkt.Length; i++)
                    {
                        temp[i] = (char)workingPkt[i];
                        // NUL bytes become spaces so the debug text stays printable.
                        if(workingPkt[i]==0x00)
                        {
                            //change all \0 characters to spaces to make more legible
                            temp[i] = ' ';
                        }
                    }

                    f.USBWrite("DEBUG: \"" + new String(temp) + "\"");
                    return false;
                }

            }
            return true;
        }
    }
}
