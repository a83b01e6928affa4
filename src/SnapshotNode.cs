/*
 * Holds one entry of the snapshot lists that IHyperVManager returns, linked to others through
 * ParentId and its child Nodes.
 */
using System;
using System.Collections.Generic;

namespace LorreTro.Manager.Interfaces
{
    public class SnapshotNode
    {
        public Guid Id { get; set; }
        public Guid ParentId { get; set; }
        public bool IsSnapshot { get; set; }
        public string Name { get; set; }
        public string CreationTime { get; set; }
        public IList<SnapshotNode> Nodes { get; set; }

        /// <summary>
        /// Gives the fixed text Now for any entry with IsSnapshot false, whatever Name holds.
        /// </summary>
        public string GetName()
        {
            if (IsSnapshot)
            {
                return Name;
            }
            else
            {
                return "Now";
            }
        }
    }
}
