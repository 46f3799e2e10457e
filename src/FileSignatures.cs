/// <summary>
/// Checks three leading bytes against six fixed byte patterns. It switches on the first byte, then
/// uses nested switches on the second and third bytes; any path that does not reach a match falls
/// through to false.
/// </summary>
public static class FileSignatures {
    /// <summary>
    /// Returns true only on an exact match of one listed pattern; every other byte combination
    /// returns false.
    /// </summary>
    public static bool IsKnownSignature(byte first, byte second, byte third) {
        switch (first) {
            case 0x42:
                // This pattern checks only two bytes, so the third byte is ignored; for example,
                // 42 4D 00 and 42 4D FF both return true.
                return second == 0x4D;
            case 0x89:
                switch (second) {
                    case 0x50:
                        switch (third) {
                            case 0x4E:
                                return true;
                        }
                        // A mismatched third byte breaks out to the final false; for example, 89
                        // 50 00 gets here.
                        break;
                }
                break;
            case 0xFF:
                switch (second) {
                    case 0xD8:
                        switch (third) {
                            case 0xFF:
                                return true;
                        }
                        break;
                }
                break;
            case 0x47:
                switch (second) {
                    case 0x49:
                        switch (third) {
                            case 0x46:
                                return true;
                        }
                        break;
                }
                break;
            case 0x49:
                switch (second) {
                    case 0x49:
                        switch (third) {
                            case 0x2A:
                                return true;
                        }
                        break;
                }
                break;
            case 0x4D:
                switch (second) {
                    case 0x4D:
                        switch (third) {
                            case 0x00:
                                return true;
                        }
                        break;
                }
                break;
        }
        
        // This is reached when the first byte is unlisted, or when a later byte breaks out of its
        // nested switch.
        return false;
    }
}
