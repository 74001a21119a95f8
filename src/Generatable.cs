using UnityEngine;

// inherit from this first to create a new type of obstacle
public abstract class Generatable : ScriptableObject {
    [SerializeField]
    private float weight;

    // calculate interval weight representations based on the listing order in inspector
    public static void Scan(Generatable[] generatables) {
        // Turns weights into running totals in place on the shared assets, e.g. 2, 3, 5 becomes 2,
        // 5, 10; InverseScan undoes it, and scanning twice compounds the totals.
        for (int i = 1; i < generatables.Length; ++i) {
            generatables[i].weight += generatables[i - 1].weight;
        }
    }

    public static void InverseScan(Generatable[] generatables) {
        for (int i = generatables.Length - 1; i > 0; --i) {
            generatables[i].weight -= generatables[i - 1].weight;
        }
    }

    // retrieve an obstacle based on weights from scan
    public static Generatable GetGeneratable(Generatable[] generatables) {
        // Needs a scanned, non-empty array; the float Random.Range can return the total itself,
        // which falls to the last entry.
        float index = Random.Range(0, generatables[generatables.Length - 1].weight);

        // last weight is total weight
        for (int i = 0; i < generatables.Length; ++i) {
            if (index < generatables[i].weight) {
                return generatables[i];
            }
        }
        return generatables[generatables.Length - 1];
    }
}
