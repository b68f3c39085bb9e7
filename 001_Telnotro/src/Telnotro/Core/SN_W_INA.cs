/*
 * Declares a model with WSID 4145 whose constructor only passes pramBytes to WSModel.
 */
using System;
using Gui_Wizard;

namespace Telnotro.Core {
    class SN_W_INA : WSModel {
        public const UInt32 WSID = 4145;

        public SN_W_INA(byte[] pramBytes)
            : base(pramBytes) {
        }
    }
}
