/*
 * Builds the two lines of text that describe a symbol. One is an information line from its kind,
 * type, value, name and address; the other is an alert line from an AlertTypes value.
 * PopulateTextBox clears both tool-strip text boxes and then fills them from
 * FormatMemberInformation and FormatAlertInformation. Those two methods are plain switches that
 * map one enum value to one text, with an empty string for NOP or any unlisted value.
 */
using System;
using System.Windows.Forms;

namespace TelnoNia
{
    class TextInformation
    {
        private Form1 Parent_;

        private ToolStripTextBox TSTextBoxInfo_ = new ToolStripTextBox();
        private ToolStripTextBox TSTextBoxAlert_ = new ToolStripTextBox();
        public TextInformation()
        {
            // Start with both text boxes empty.
            ClearTextBoxes();
        }

        public void ClearTextBoxes()
        {
            TSTextBoxInfo_.SelectAll();
            TSTextBoxInfo_.Text = "";

            TSTextBoxAlert_.SelectAll();
            TSTextBoxAlert_.Text = "";
        }

        public void PopulateTextBox(SymbolData sd, AlertTypes at, string CustomString)
        {
            ClearTextBoxes();

            // The array check comes first, so an array symbol with Idx_ -2 reports as the array
            // base even if it is also a struct field. Other array indexes fall through to STRUCT
            // or NORMAL. The address is written as eight uppercase hex digits, so 4096 becomes
            // 00001000.
            if (sd.IsArr_ && sd.Idx_ == -2)
            {
                TSTextBoxInfo_.Text = FormatMemberInformation(InformationTypes.ARRAY, sd.ValType_.ToString(), sd.Value_, sd.Symbol_, sd.Address_.ToString("X8"));
                TSTextBoxAlert_.Text = FormatAlertInformation(at, CustomString);
            }
            else if (sd.IsStructField_)
            {
                TSTextBoxInfo_.Text = FormatMemberInformation(InformationTypes.STRUCT, sd.ValType_.ToString(), sd.Value_, sd.Symbol_, sd.Address_.ToString("X8"));
                TSTextBoxAlert_.Text = FormatAlertInformation(at, CustomString);
            }
            else
            {
                TSTextBoxInfo_.Text = FormatMemberInformation(InformationTypes.NORMAL, sd.ValType_.ToString(), sd.Value_, sd.Symbol_, sd.Address_.ToString("X8"));
                TSTextBoxAlert_.Text = FormatAlertInformation(at, CustomString);
            }
        }

        public void GatherObjectRowData(ObjectRow or)
        {

        }

        /// <summary>
        /// STRUCT and NORMAL return identical text. Only ARRAY drops the value and uses the address
        /// argument.
        /// </summary>
        public string FormatMemberInformation(InformationTypes it, string type, string value, string symbol, string address)
        {
            switch (it)
            {
                case InformationTypes.NOP:
                    {
                        return "";
                    }
                case InformationTypes.ARRAY:
                    {
                        return "This is the base for array " + symbol + " of type " + type + " at address: " + address;
                    }
                case InformationTypes.NORMAL:
                    {
                        return "< " + symbol + " > of type < " + type + " > has value < " + value + " >";
                    }
                case InformationTypes.STRUCT:
                    {
                        return "< " + symbol + " > of type < " + type + " > has value < " + value + " >";
                    }
                default:
                    {
                        return "";
                    }
            }
        }
        /// <summary>
        /// Only CUSTOM uses customAlert. The MEMLEAK text ends in a space and carries no address of
        /// its own.
        /// </summary>
        public string FormatAlertInformation(AlertTypes at, string customAlert)
        {
            switch (at)
            {
                case AlertTypes.NOP:
                    {
                        return "";
                    }
                case AlertTypes.COLLAPSE:
                    {
                        return "Click symbol to collapse target memory";
                    }
                case AlertTypes.EXPAND:
                    {
                        return "Click symbol to expand target memory";
                    }
                case AlertTypes.SHOWSOURCE:
                    {
                        return "Click symbol to show pointing source";
                    }
                case AlertTypes.SHOWTARGET:
                    {
                        return "Click symbol to show target memory";
                    }
                case AlertTypes.UNINIT:
                    {
                        return "Pointer is uninitialized!";
                    }
                case AlertTypes.MEMLEAK:
                    {
                        return "Memory leak at address ";
                    }
                case AlertTypes.CUSTOM:
                    {
                        return customAlert;
                    }
                default:
                    {
                        return "";
                    }
            }
        }
    }
}
