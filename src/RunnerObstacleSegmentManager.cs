/*
 * Picks obstacle segment names, widening the range of segment IDs as the session distance grows
 * and avoiding names picked recently. Each accepted name is recorded in a history list with an
 * age; TickSpawnSegments advances these ages on every call and drops entries once they pass
 * spawnLengthLimit.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunnerObstacleSegmentManager : AbstractSegmentSelectionManager<int>
{
    public static int spawnLengthLimit = 2;

    private class SpawnedSegment
    {
        public string segmentName;
        public int count;
    }

    private List<SpawnedSegment> spawnedSegments = new List<SpawnedSegment>();

    public override string GetNextSegment(int currentSegmentIdentifier)
    {
        int sessionDistance = GameplayManager.Instance.SessionDistance;
        int id = 1;
        TickSpawnSegments();

        string segment = string.Empty;
        string[] segmentNames;
        do
        {
            // Up to 500, only ID 1 is used; from 501 to 1000, ID 1 or 2; beyond that, 1 to 3,
            // since Random.Range excludes its upper bound.
            if (sessionDistance <= 500)
            {
                id = 1;
            }
            else if (sessionDistance > 500 && sessionDistance <= 1000)
            {
                id = Random.Range(1, 3);
            }
            else
            {
                id = Random.Range(1, 4);
            }

            segmentNames = GetSegmentNames(id);
            if (segmentNames == null)
            {
                return null;
            }

            // The loop retries while this name is already in the history and some name of the
            // current ID is not; IsUnique also records an accepted name.
            segment = segmentNames[Random.Range(0, segmentNames.Length)];

        } while (!IsUnique(segment)
                 && System.Array.Exists(segmentNames, name => !spawnedSegments.Exists(spawned => spawned.segmentName.Equals(name))));

        return segment;
    }

    private bool IsUnique(string segmentName)
    {
        for (int i = 0; i < spawnedSegments.Count; i++)
        {
            if (spawnedSegments[i].segmentName.Equals(segmentName))
            {
                return false;
            }
        }

        spawnedSegments.Add(new SpawnedSegment()
            {
                segmentName = segmentName
            });

        return true;
    }

    private void TickSpawnSegments()
    {
        for (int i = 0; i < spawnedSegments.Count; i++)
        {
            // With a limit of 2, a new entry ages to 1, 2 and 3 over the next three calls and is
            // removed on the fourth, so its name stays blocked for three picks.
            if (spawnedSegments[i].count > spawnLengthLimit)
            {
                spawnedSegments.RemoveAt(i);
                i--;
            }
            else
            {
                spawnedSegments[i].count++;
            }
        }
    }
}
