#pragma warning disable 1591

namespace iSCT
{
}

namespace std
{
}
