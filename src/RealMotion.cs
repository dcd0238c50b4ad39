// Imported by MatchManager; nothing of it is used.
namespace RealMotion { }
