/*
 * Header record that FileHelpers reads and writes in field declaration order; it declares no
 * Convert override, so none of its text fields are rescaled.
 */
using System;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using FileHelpers;

namespace Soldetia.PC7000.Service.Components
{
    [FactoryLabel(Types.MA000)]
    public class MA000 : Base
    {
        public String FileDate;
        public String OptimizedFrom;
        public String ChangedFrom;
        public String FileName;
        public String Unit;
        public String Currency;
        public String Description;
        /// <summary>
        /// Both optional fields sit at the end, so a record may stop right after Description.
        /// </summary>
        [FieldOptional]
        public String JobFileToOpen;    
        [FieldOptional]
        public String FileVersion;
    }
}
