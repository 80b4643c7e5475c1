/*
 * Answers a request for commissioning-report drive information by building DriveInfoNode trees
 * from two sources. Execute first checks the latest project and the device info dictionary. It
 * then turns the dictionary into identity, version and slot nodes, and reads the project's
 * container to build one safety option board node with parameter texts, used safety functions and
 * option labels. Both lists are joined, device nodes first, into the response that is passed to
 * the callback with OK; a missing source yields InternalServerError with no body. Values flagged
 * ValueIsLanguageId carry translation keys rather than display text.
 */
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;
using Safe.Core;

using System.Collections.Generic;
using System.Net;

using NativeBridge;
using DeviceInfoSource = App.SafetyConfig.DeviceInfoSet;
namespace ServiceHandlers {
#pragma warning disable
/// <summary>
/// Request and response types are fixed by the base class's generic arguments; Execute is the only
/// override, and every other member is a private helper it reaches.
/// </summary>
public class GetDriveInfoForCommissioningReportHandler : ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.GetDriveInfoForCommissioningReportRequest, Safe.Adapter.ServiceInteraction.Payload.GetDriveInfoForCommissioningReportResponse> {
#pragma warning restore
	/// <summary>
	/// Supplies the dictionary of drive info values that Execute checks and converts.
	/// </summary>
	private readonly DeviceInfoSource deviceInfoSource;

	/// <summary>
	/// Supplies the latest project, whose ModalVersion and Container feed the safety option board
	/// node.
	/// </summary>
	private readonly ContainerSource containerSource;

	/// <summary>
	/// Reads parameter texts and choice labels out of a container.
	/// </summary>
	private readonly ProjectTranslator projectTranslator;

	/// <summary>
	/// Decides, per function id, whether the given container uses that function.
	/// </summary>
	private readonly DriveCapabilities driveCapabilities;

	private readonly ILogger logger;

	/// <summary>
	/// Keeps every collaborator for the handler's lifetime and passes a fixed string and two
	/// further arguments to the base.
	/// </summary>
	public GetDriveInfoForCommissioningReportHandler(DeviceInfoSource deviceInfoSource, ContainerSource containerSource, ProjectTranslator projectTranslator, DriveCapabilities driveCapabilities, ILogger logger) : base("getDriveInfoForCommissioningReport", true, null) {
		this.deviceInfoSource = deviceInfoSource;
		this.containerSource = containerSource;
		this.projectTranslator = projectTranslator;
		this.driveCapabilities = driveCapabilities;
		this.logger = logger;
	}

	protected override void Execute(Safe.Adapter.ServiceInteraction.Payload.GetDriveInfoForCommissioningReportRequest request, ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.GetDriveInfoForCommissioningReportResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> callback) {
		this.logger.Info("Executing action {0}", this);
		// A missing project, missing device infos or missing container logs an error and answers
		// with an error status instead of a response.
		if (this.containerSource.LatestProject != null) {
			// A null LatestProject and a null dictionary both reach the same log line below, so
			// that message is shared by the two cases.
			if (this.deviceInfoSource.DeviceInfosAsDictionary != null) {
				// Device nodes are built before the container check, so a missing container
				// discards them and the request still fails.
				List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode> deviceNodes = this.CreateDeviceInfoNodes(this.deviceInfoSource.DeviceInfosAsDictionary);
				if (this.containerSource.LatestProject.Container != null) {
					List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode> boardNodes = this.CreateSafetyOptionBoardNodes(this.containerSource.LatestProject.ModalVersion, this.containerSource.LatestProject.Container);
					// The third callback argument is the error payload; it is null on success and
					// on every failure path in this method.
					callback(System.Net.HttpStatusCode.OK, this.CreateResponse(deviceNodes, boardNodes), null);
					return;
				}
				this.logger.Error("Could not access latest container!");
				callback(System.Net.HttpStatusCode.InternalServerError, null, null);
				return;
			}
		}
		this.logger.Error("DeviceInfo did not contain any Data!");
		callback(System.Net.HttpStatusCode.InternalServerError, null, null);
	}

	/// <summary>
	/// Device info nodes come first, then the single board node; AddRange keeps the order within
	/// each list, and that order is the order of the response.
	/// </summary>
	private Safe.Adapter.ServiceInteraction.Payload.GetDriveInfoForCommissioningReportResponse CreateResponse(List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode> deviceNodes, List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode> boardNodes) {
		Safe.Adapter.ServiceInteraction.Payload.GetDriveInfoForCommissioningReportResponse response = new Safe.Adapter.ServiceInteraction.Payload.GetDriveInfoForCommissioningReportResponse();
		response.AddRange(deviceNodes);
		response.AddRange(boardNodes);
		return response;
	}

	/// <summary>
	/// Returns a one-element list so it can be appended the same way as the device nodes. Children
	/// come in a fixed order: modal version, the texts of parameter groups 4 to 7, the used safety
	/// functions subtree, the fieldbus status and the group 25 option.
	/// </summary>
	private List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode> CreateSafetyOptionBoardNodes(DriveSummary summary, DriveEntry container) {
		List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode> result = new List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode>();
		Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode boardNode = new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
			LanguageId = "DRIVEINFO.SAFETYOPTIONBOARD"
		};

		// parent is the same object as boardNode, so assigning its Children below fills the node
		// that is returned.
		Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode parent = boardNode;
		List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode> children = new List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode>();
		children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
			LanguageId = "MODALS.VERSION",
			Value = summary.Version
		});
		children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
			LanguageId = ResourceKeys.ParameterGroup4NameKey,
			Value = this.projectTranslator.ReadParameterText(EventId.General, OptionIndex.Group4, container)
		});
		children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
			LanguageId = ResourceKeys.ParameterGroup5NameKey,
			Value = this.projectTranslator.ReadParameterText(EventId.General, OptionIndex.Group5, container)
		});
		children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
			LanguageId = ResourceKeys.ParameterGroup6NameKey,
			Value = this.projectTranslator.ReadParameterText(EventId.General, OptionIndex.Group6, container)
		});
		children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
			LanguageId = ResourceKeys.ParameterGroup7NameKey,
			Value = this.projectTranslator.ReadParameterText(EventId.General, OptionIndex.Group7, container)
		});
		children.Add(this.CreateUsedSafetyFunctionsNode(container));
		// This value and the next are translation keys rather than display text, hence
		// ValueIsLanguageId; either can be an empty string when no choice label is found.
		children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
			LanguageId = ResourceKeys.ParameterGroup12NameKey,
			Value = this.GetFieldbusStatus(container),
			ValueIsLanguageId = true
		});
		children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
			LanguageId = ResourceKeys.ParameterGroup25NameKey,
			Value = this.GetOptionLanguageId(container, EventId.General, OptionIndex.Group25),
			ValueIsLanguageId = true
		});
		parent.Children = children;
		result.Add(boardNode);
		return result;
	}

	/// <summary>
	/// A group 12 choice is only looked up when the fieldbus function is used; otherwise a fixed
	/// not-in-use key is returned, so the report still shows a status.
	/// </summary>
	private string GetFieldbusStatus(DriveEntry container) {
		if (this.driveCapabilities.IsFunctionUsed(EventId.Fieldbus, container)) {
			return this.GetOptionLanguageId(container, EventId.Fieldbus, OptionIndex.Group12);
		}
		return "MONITORING.FIELDBUS.STATUS_NOTINUSE";
	}

	/// <summary>
	/// Builds a translation key from the selected choice's label; for example, a label of ON gives
	/// PARAMETERS.OPTIONS.ON. When TryGetChoiceLabel fails, the result is an empty string rather
	/// than null, so callers still add their node.
	/// </summary>
	private string GetOptionLanguageId(DriveEntry container, EventId functionId, OptionIndex optionIndex) {
		int choice;
		string label;
		if (this.projectTranslator.TryGetChoiceLabel(functionId, optionIndex, container, out choice, out label)) {
			return string.Format("{0}.{1}", "PARAMETERS.OPTIONS", label);
		}
		return string.Empty;
	}

	/// <summary>
	/// Lists each used safety function as a child whose name key is its only content; Value is
	/// empty because the child's presence is the information. Children is created up front, so with
	/// no function in use the node is still returned with an empty list. Child order follows the
	/// order of the checks below.
	/// </summary>
	private Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode CreateUsedSafetyFunctionsNode(DriveEntry container) {
		Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode usedFunctionsNode = new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
			LanguageId = "DRIVEINFO.USED_SAFETY_FUNCTIONS",
			Children = new List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode>()
		};

		if (this.driveCapabilities.IsFunctionUsed(EventId.SafeTorqueOff, container)) {
			usedFunctionsNode.Children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
				LanguageId = ResourceKeys.SafeTorqueOffNameKey,
				Value = ""
			});
		}
		if (this.driveCapabilities.IsFunctionUsed(EventId.SafeStopOne, container)) {
			usedFunctionsNode.Children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
				LanguageId = ResourceKeys.SafeStopOneNameKey,
				Value = ""
			});
		}
		if (this.driveCapabilities.IsFunctionUsed(EventId.SafeStopTwo, container)) {
			usedFunctionsNode.Children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
				LanguageId = ResourceKeys.SafeStopTwoNameKey,
				Value = ""
			});
		}
		if (this.driveCapabilities.IsFunctionUsed(EventId.SafeAccelerationRange, container)) {
			usedFunctionsNode.Children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
				LanguageId = ResourceKeys.SafeAccelerationRangeNameKey,
				Value = ""
			});
		}
		if (this.driveCapabilities.IsFunctionUsed(EventId.SafeSpeedMonitor, container)) {
			usedFunctionsNode.Children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
				LanguageId = ResourceKeys.SafeSpeedMonitorNameKey,
				Value = ""
			});
		}
		if (this.driveCapabilities.IsFunctionUsed(EventId.SafeDirection, container)) {
			usedFunctionsNode.Children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
				LanguageId = ResourceKeys.SafeDirectionNameKey,
				Value = ""
			});
		}
		if (this.driveCapabilities.IsFunctionUsed(EventId.SafeLimitedSpeed, container)) {
			usedFunctionsNode.Children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
				LanguageId = ResourceKeys.SafeLimitedSpeedNameKey,
				Value = ""
			});
		}
		if (this.driveCapabilities.IsFunctionUsed(EventId.SafeMaximumSpeed, container)) {
			usedFunctionsNode.Children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
				LanguageId = ResourceKeys.SafeMaximumSpeedNameKey,
				Value = ""
			});
		}
		if (this.driveCapabilities.IsFunctionUsed(EventId.SafeQuickStop, container)) {
			usedFunctionsNode.Children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
				LanguageId = ResourceKeys.SafeQuickStopNameKey,
				Value = ""
			});
		}
		if (this.driveCapabilities.IsFunctionUsed(EventId.SafeSpeedRange, container)) {
			usedFunctionsNode.Children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
				LanguageId = ResourceKeys.SafeSpeedRangeNameKey,
				Value = ""
			});
		}
		return usedFunctionsNode;
	}

	/// <summary>
	/// Walks every DriveInfoId in Enum.GetValues order, which is sorted by underlying value, so
	/// output order does not depend on how the dictionary was filled. Ids absent from the
	/// dictionary produce nothing.
	/// </summary>
	private List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode> CreateDeviceInfoNodes(Dictionary<Safe.Core.DriveInfoId, string> deviceInfos) {
		List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode> nodes = new List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode>();
		foreach(Safe.Core.DriveInfoId id in System.Enum.GetValues(typeof(Safe.Core.DriveInfoId))) {
			if (deviceInfos.ContainsKey(id)) {
				switch (id) {
					case Safe.Core.DriveInfoId.SlotAName:
					case Safe.Core.DriveInfoId.SlotBName:
					case Safe.Core.DriveInfoId.SlotCName:
					case Safe.Core.DriveInfoId.SlotDName:
					case Safe.Core.DriveInfoId.SlotEName:
					{
						// A slot name becomes a group node that also nests that slot's serial
						// number when the dictionary has it.
						Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode slotNode = this.CreateSlotGroupNode(id, deviceInfos[id], deviceInfos);
						if (slotNode != null) {
							nodes.Add(slotNode);
						}
						break;
					}
					case Safe.Core.DriveInfoId.SlotASerialNumber:
					case Safe.Core.DriveInfoId.SlotBSerialNumber:
					case Safe.Core.DriveInfoId.SlotCSerialNumber:
					case Safe.Core.DriveInfoId.SlotDSerialNumber:
					case Safe.Core.DriveInfoId.SlotESerialNumber:
					{
						// Serial numbers are skipped at top level because CreateSlotGroupNode
						// already places them inside their slot group; listing them here as well
						// would show them twice.
						continue;
					}
					default:
					{
						string languageId = this.GetLanguageId(id);
						// Ids without a language key, such as ApplicationSubVersion, are dropped
						// here; the sub version only appears merged into the application version.
						if (!string.IsNullOrEmpty(languageId)) {
							if (id == Safe.Core.DriveInfoId.ApplicationVersion) {
								string version = deviceInfos[id];
								if (deviceInfos.ContainsKey(Safe.Core.DriveInfoId.ApplicationSubVersion)) {
									if (!string.IsNullOrEmpty(deviceInfos[Safe.Core.DriveInfoId.ApplicationSubVersion])) {
										// For example, version 2.1 with sub version 3 gives 2.1.3,
										// while a missing or empty sub version leaves 2.1.
										version = string.Format("{0}.{1}", version, deviceInfos[Safe.Core.DriveInfoId.ApplicationSubVersion]);
									}
								}
								nodes.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
									LanguageId = languageId,
									Value = version
								});
							} else {
								nodes.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
									LanguageId = languageId,
									Value = deviceInfos[id]
								});
							}
						}
						break;
					}
				}
			}
		}
		return nodes;
	}

	/// <summary>
	/// Returns a group node whose first child is the slot name and whose second, if the dictionary
	/// has it, is the matching serial number; the group's own key names the slot letter. Any id
	/// other than the five slot names yields null, which the caller skips.
	/// </summary>
	private Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode CreateSlotGroupNode(Safe.Core.DriveInfoId slotId, string slotName, Dictionary<Safe.Core.DriveInfoId, string> deviceInfos) {
		Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode groupNode = new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode();
		groupNode.Children = new List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode>();
		groupNode.Children.Add(new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode {
			LanguageId = this.GetLanguageId(slotId),
			Value = slotName
		});
		// result is the same list as groupNode.Children, so adding to it extends the group.
		List<Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode> result = groupNode.Children;
		switch (slotId) {
			case Safe.Core.DriveInfoId.SlotAName:
				groupNode.LanguageId = "DRIVEINFO.SLOTA_GROUP";
				Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode slotASerialNode = this.CreateSlotSerialNumberNode(Safe.Core.DriveInfoId.SlotASerialNumber, deviceInfos);
				if (slotASerialNode != null) {
					result.Add(slotASerialNode);
				}
				break;
			case Safe.Core.DriveInfoId.SlotBName:
				groupNode.LanguageId = "DRIVEINFO.SLOTB_GROUP";
				Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode slotBSerialNode = this.CreateSlotSerialNumberNode(Safe.Core.DriveInfoId.SlotBSerialNumber, deviceInfos);
				if (slotBSerialNode != null) {
					result.Add(slotBSerialNode);
				}
				break;
			case Safe.Core.DriveInfoId.SlotCName:
				groupNode.LanguageId = "DRIVEINFO.SLOTC_GROUP";
				Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode slotCSerialNode = this.CreateSlotSerialNumberNode(Safe.Core.DriveInfoId.SlotCSerialNumber, deviceInfos);
				if (slotCSerialNode != null) {
					result.Add(slotCSerialNode);
				}
				break;
			case Safe.Core.DriveInfoId.SlotDName:
				groupNode.LanguageId = "DRIVEINFO.SLOTD_GROUP";
				Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode slotDSerialNode = this.CreateSlotSerialNumberNode(Safe.Core.DriveInfoId.SlotDSerialNumber, deviceInfos);
				if (slotDSerialNode != null) {
					result.Add(slotDSerialNode);
				}
				break;
			case Safe.Core.DriveInfoId.SlotEName:
				groupNode.LanguageId = "DRIVEINFO.SLOTE_GROUP";
				Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode slotESerialNode = this.CreateSlotSerialNumberNode(Safe.Core.DriveInfoId.SlotESerialNumber, deviceInfos);
				if (slotESerialNode != null) {
					result.Add(slotESerialNode);
				}
				break;
			default:
				return null;
		}
		return groupNode;
	}

	/// <summary>
	/// Returns null when the serial number is absent; a present but empty string still produces a
	/// node.
	/// </summary>
	private Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode CreateSlotSerialNumberNode(Safe.Core.DriveInfoId id, Dictionary<Safe.Core.DriveInfoId, string> deviceInfos) {
		if (deviceInfos.ContainsKey(id)) {
			Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode node = new Safe.Adapter.ServiceInteraction.Payload.DriveInfoNode();
			node.LanguageId = this.GetLanguageId(id);
			node.Value = deviceInfos[id];
			return node;
		}
		return null;
	}

	/// <summary>
	/// Maps ids to translation keys. All five slot names share one key and all five serial numbers
	/// share another, because the enclosing group node tells the slots apart. Any other id,
	/// including ApplicationSubVersion, gives an empty string, which CreateDeviceInfoNodes treats
	/// as not to be shown.
	/// </summary>
	private string GetLanguageId(Safe.Core.DriveInfoId id) {
		switch (id) {
			case Safe.Core.DriveInfoId.DriveType:
				return "DRIVEINFO.DRIVETYPE";
			case Safe.Core.DriveInfoId.FirmwarePackageName:
				return "DRIVEINFO.FIRMWARE_PACKAGE_NAME";
			case Safe.Core.DriveInfoId.FirmwarePackageVersion:
				return "DRIVEINFO.FIRMWARE_PACKAGE_VERSION";
			case Safe.Core.DriveInfoId.DriveSerialNumber:
				return "DRIVEINFO.DRIVESERIALNUMBER";
			case Safe.Core.DriveInfoId.ControlSerialNumber:
				return "DRIVEINFO.CONTROLSERIALNUMBER";
			case Safe.Core.DriveInfoId.ApplicationName:
				return "DRIVEINFO.APPLICATION_NAME";
			case Safe.Core.DriveInfoId.DriveName:
				return "DRIVE.DRIVE_NAME";
			case Safe.Core.DriveInfoId.ApplicationVersion:
				return "DRIVEINFO.APPLICATION_VERSION";
			case Safe.Core.DriveInfoId.SlotAName:
			case Safe.Core.DriveInfoId.SlotBName:
			case Safe.Core.DriveInfoId.SlotCName:
			case Safe.Core.DriveInfoId.SlotDName:
			case Safe.Core.DriveInfoId.SlotEName:
				return "DRIVEINFO.SLOT_NAME";
			case Safe.Core.DriveInfoId.SlotASerialNumber:
			case Safe.Core.DriveInfoId.SlotBSerialNumber:
			case Safe.Core.DriveInfoId.SlotCSerialNumber:
			case Safe.Core.DriveInfoId.SlotDSerialNumber:
			case Safe.Core.DriveInfoId.SlotESerialNumber:
				return "DRIVEINFO.SERIALNUMBER";
		}
		return string.Empty;
	}
}
}
