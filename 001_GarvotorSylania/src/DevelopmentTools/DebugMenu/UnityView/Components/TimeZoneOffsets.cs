/*
 * Fills a dropdown with whole-hour offsets, preselects one from the device clock, and writes each
 * later pick to DebugToggles as a fake time-zone offset.
 */
using Garvotor.Sylania.Shared.Core.Factories;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Components
{
    public class TimeZoneOffsets : MonoBehaviour
    {
        [SerializeField]
        private Dropdown Offsets;
        private readonly List<TimeZone> availableZones = new List<TimeZone>();
        private List<Dropdown.OptionData> offsets;
        private const string DefaultTimeZone = "-3";

        private void Awake()
        {
            // Builds 27 entries from -12 to +14: zero and negatives keep their plain form, e.g.
            // "0" and "-12", positives get a plus, e.g. "+14"; dropdown index i is
            // availableZones[i].
            for (int hoursOffset = -12; hoursOffset < 15; hoursOffset++)
            {
                string offset = hoursOffset > 0 ? "+" + hoursOffset : "" + hoursOffset;
                availableZones.Add(new TimeZone(offset));
            }

            var options = availableZones.Select(zone => new Dropdown.OptionData(zone.Name));
            Offsets.options.Clear();
            Offsets.options.AddRange(options);
            // Runs before the listener is attached, so the initial selection writes no fake
            // offset.
            SelectCurrentTimeZone();

            Offsets.onValueChanged.AddListener(OnTimeZoneChanged);
        }

        private void OnTimeZoneChanged(int selectedId)
        {
            string newTimeZone = availableZones[selectedId].Name;
            InfrastructureFactory.DebugToggles().SetFakeTimeZoneOffset(newTimeZone);
        }

        private void SelectCurrentTimeZone()
        {
            // Hours drops the minutes, so +5:30 gives 5 and selects "+5"; a zero or negative
            // offset falls back to DefaultTimeZone "-3".
            var currentOffsetHours = DateTimeOffset.Now.Offset.Hours;
            string currentOffset = DefaultTimeZone;
            if (currentOffsetHours > 0)
                currentOffset = "+" + currentOffsetHours;

            var currentZone = availableZones.First(zone => zone.Name == currentOffset);
            Offsets.value = availableZones.IndexOf(currentZone);
        }

        class TimeZone
        {
            public TimeZone(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
        }
    }
}
