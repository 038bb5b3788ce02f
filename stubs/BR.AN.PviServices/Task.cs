// Stand-in for the B&R PVI library (BR.AN.PviServices): a task of the PLC program under a CPU; the
// variables of the driver live under it. It connects while its CPU is connected.
namespace BR.AN.PviServices
{
    public class Task : PviObject
    {
        public Task(Cpu cpu, string name)
            : base(cpu, name)
        {
        }
    }
}
