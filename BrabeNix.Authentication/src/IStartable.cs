/*
 * Contract for components that have an asynchronous start step.
 */
using System.Threading.Tasks;

namespace BrabeNix
{
	public interface IStartable
	{
		Task StartAsync();
	}
}
