/*
 * A FileHelpers record type that the factory creates for the MA205 label. Its fields are read in
 * declared order, the two flags are written as "1" or "0", and the last three fields may be
 * absent.
 */
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using FileHelpers;

namespace Soldetia.PC7000.Service.Components
{
    [FactoryLabel(Types.MA205)]
    public class MA205 : Base
    {
        public FeedTyp FeedTyp;

        public int             PlaceNr;
        [FieldOptional, FieldConverter(ConverterKind.Boolean, "1", "0")]
        public bool            ScorerEnable;
        [FieldOptional, FieldConverter(ConverterKind.Boolean, "1", "0")]
        public bool            PassThrough;
        [FieldOptional]
        public CutterTyp       CutterTyp;
    }
}
