// Windows Forms under Mono is driven from one test at a time: the tests create forms and controls.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
