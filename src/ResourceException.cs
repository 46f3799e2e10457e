/*
 * A sealed exception type that can be raised with or without a message.
 */
using System;

public sealed class ResourceException : Exception {
    public ResourceException() {
    }

    public ResourceException(string message) : base(message) {
    }
}
