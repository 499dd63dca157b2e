/*
 * Names the xUnit collection "Engine"; test classes in it never run in parallel.
 */
using Xunit;

[CollectionDefinition("Engine")]
public class EngineCollection {}
