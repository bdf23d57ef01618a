// Stands in for the Spine runtime's skeleton model (Skeleton, Slot, AnimationState, TrackEntry). Plain: no
// skeleton data is loaded here, so a skeleton has the slots it is given (none from a placeholder) and no animation plays.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        private readonly List<Slot> slots = new List<Slot>();

        public List<Slot> Slots
        {
            get { return slots; }
        }

        public Slot FindSlot(string slotName)
        {
            return slots.Find(slot => slot.Data.Name == slotName);
        }

        /// <summary>Puts the attachment named on the slot named (null takes it off); a slot the skeleton lacks is an error.</summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            var slot = FindSlot(slotName);
            if (slot == null)
            {
                throw new ArgumentException("Slot not found: " + slotName, "slotName");
            }
            slot.AttachmentName = attachmentName;
        }

        public void SetToSetupPose()
        {
            foreach (var slot in slots)
            {
                slot.SetToSetupPose();
            }
        }
    }

    public class SlotData
    {
        private readonly string name;

        public SlotData(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public Color Color { get; set; } = Color.white;

        public string AttachmentName { get; set; }
    }

    public class Slot
    {
        private readonly SlotData data;

        public Slot(SlotData data)
        {
            this.data = data;
            SetToSetupPose();
        }

        public SlotData Data
        {
            get { return data; }
        }

        public float R { get; set; }

        public float G { get; set; }

        public float B { get; set; }

        public float A { get; set; }

        public string AttachmentName { get; set; }

        public void SetColor(Color color)
        {
            R = color.r;
            G = color.g;
            B = color.b;
            A = color.a;
        }

        public void SetToSetupPose()
        {
            SetColor(data.Color);
            AttachmentName = data.AttachmentName;
        }
    }

    public class TrackEntry
    {
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Start;

        public event TrackEntryDelegate Complete;
    }
}
