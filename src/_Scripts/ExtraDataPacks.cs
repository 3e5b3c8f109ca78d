/*
 * Holds a jagged array of byte blocks with no logic of its own.
 */
namespace _Scripts {
    public class ExtraDataPacks {
        public byte[][] dataPacks { get; set; }
    }
}
