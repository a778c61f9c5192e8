// Stands in for the JsonFx library, which is not served here: Dragon.cs imports its namespace and calls nothing of it.
namespace JsonFx.Json
{
}
