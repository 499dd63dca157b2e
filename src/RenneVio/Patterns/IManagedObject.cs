/*
 * Lifecycle contract with three stages: PreInit, Init and Release.
 */
namespace RenneVio.Patterns
{
	public interface IManagedObject
	{
		void PreInit();

		void Init();

		void Release();
	}
}
