/*
 * A BaseItem with an extra depth; it is not a RootItem, so the Items searches pass over it.
 */
using System;

namespace Soldetia.PC7000.BusinessLogic.Interface.WFCommands
{
    [Serializable]
    public class RabbetItem : BaseItem
    {
        public double Depth { get; set; }

        public RabbetItem(double length, double depth, object tag) : base(length, tag)
        {
            Depth = depth;
        }
    }
}
