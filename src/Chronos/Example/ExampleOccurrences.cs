/*
 * Schedules color changes on this object's material through the timeline `time`. Each occurrence
 * stores the current color in Forward so that Backward can restore it. Start applies yellow at
 * once, plans blue, green and red, and cancels a planned magenta change.
 */
using UnityEngine;

namespace Chronos.Example
{
    [RequireComponent(typeof(Renderer))]
    public class ExampleOccurrences : ExampleBaseBehaviour
    {
        class ChangeColorOccurrence : Occurrence
        {
            Material material;
            Color newColor;
            Color previousColor;

            public ChangeColorOccurrence (Material material, Color newColor)
            {
                this.material = material;
                this.newColor = newColor;
            }

			public override void Forward ()
			{
                // Captured when Forward runs, not at construction, so undoing restores whatever
                // color was showing at that moment.
                previousColor = material.color;
                material.color = newColor;
            }

			public override void Backward ()
			{
                material.color = previousColor;
            }
        }

        private void Start()
        {
            // Unity's Renderer.material gives this renderer its own material instance, so color
            // changes don't reach other objects sharing the asset.
            Material material = GetComponent<Renderer>().material;

            time.Do(true, new ChangeColorOccurrence(material, Color.yellow));
            time.Plan(5, true, new ChangeColorOccurrence(material, Color.blue));
            time.Plan(7, true, new ChangeColorOccurrence(material, Color.green));
            time.Plan(10, true, new ChangeColorOccurrence(material, Color.red));

            // Plan returns the handle that Cancel takes, so the magenta change is withdrawn right
            // after being scheduled.
            var unplanned = time.Plan(3, true, new ChangeColorOccurrence(material, Color.magenta));
            time.Cancel(unplanned);
        }
    }
}
