/*
 * Declares an empty public class with no members in this namespace.
 */
namespace Brimera.SuperApp;

public class PlatformClass1;
