/*
 * Contract for a query condition that renders itself as text at a given depth.
 */
using System;

namespace DBManagerLib {
    public interface Expression {
        String Representation(int depth);
    }
}
