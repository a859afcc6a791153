// Stands in for the binding vendor's namespaces P31 and P31RestKit, which the scripts only name in using lines.
namespace P31
{
	static class Namespace
	{
	}
}

namespace P31RestKit
{
	static class Namespace
	{
	}
}
