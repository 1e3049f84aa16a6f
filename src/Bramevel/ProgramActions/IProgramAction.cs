/*
 * An action with names, its own input widget and an asynchronous Run that takes the entered value.
 */
using System.Threading.Tasks;
using Bramevel.ZalroRo.Settings;

namespace Bramevel.ProgramActions;

public interface IProgramAction
{ 
	public string Name { get; }
	public string DisplayName { get; }
	public DataInputWidget GetWidget();
	public Task Run(object value);
}
