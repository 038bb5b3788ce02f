using FileHelpers;
using FileHelpers.Options;
using System;
using System.Linq;
using System.Reflection;

namespace Soldetia.PC7000.Service
{
    /// <summary>
    /// The options of every record type of a MultiRecordEngine. FileHelpers 3.5.1 exposes only
    /// those of the first type (Options); the others sit in the engine's record infos, whose
    /// options are made here the way the engine makes its own, so that setting a delimiter on
    /// them changes how the engine reads and writes that type.
    /// </summary>
    internal static class MultiRecordEngineExtensions
    {
        private static readonly FieldInfo RecordInfos =
            typeof(MultiRecordEngine).GetField("mMultiRecordInfo", BindingFlags.NonPublic | BindingFlags.Instance);

        private static readonly MethodInfo CreateRecordOptions =
            typeof(EngineBase).GetMethod("CreateRecordOptionsCore", BindingFlags.NonPublic | BindingFlags.Static);

        public static RecordOptions[] MultiRecordOptions(this MultiRecordEngine engine)
        {
            var infos = (Array)RecordInfos.GetValue(engine);
            return infos.Cast<object>()
                .Select(info => (RecordOptions)CreateRecordOptions.Invoke(null, new[] { info }))
                .ToArray();
        }
    }
}
